// Stands in for Telerik Reporting, which no registry here serves: only the members that MainWindow
// calls. Templates are plain XML read by ReportXmlSerializer, and a report is rendered to plain text
// (each item's name, then the rows of its ObjectDataSource) whatever the format asked for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Telerik.Reporting
{
    public interface IReportDocument
    {
    }

    public class ReportItemBase
    {
        public string Name { get; set; }

        public ReportItemCollection Items { get; } = new ReportItemCollection();
    }

    public class ReportItemCollection : List<ReportItemBase>
    {
        public ReportItemBase[] Find(Type type, bool recursive)
        {
            var found = new List<ReportItemBase>();
            foreach (ReportItemBase item in this)
            {
                if (type.IsInstanceOfType(item))
                    found.Add(item);
                if (recursive)
                    found.AddRange(item.Items.Find(type, true));
            }
            return found.ToArray();
        }
    }

    public class DataItem : ReportItemBase
    {
        public object DataSource { get; set; }
    }

    public class Table : DataItem
    {
    }

    public class Report : DataItem, IReportDocument
    {
        public List<Group> Groups { get; } = new List<Group>();
    }

    public class Group
    {
        public GroupHeaderSection GroupHeader { get; set; } = new GroupHeaderSection();
    }

    public class GroupHeaderSection : ReportItemBase
    {
    }

    public class SubReport : ReportItemBase
    {
        public ReportSource ReportSource { get; set; }
    }

    public abstract class ReportSource
    {
    }

    public class InstanceReportSource : ReportSource
    {
        public IReportDocument ReportDocument { get; set; }
    }

    public class UriReportSource : ReportSource
    {
        public string Uri { get; set; }

        public override string ToString()
        {
            return Uri;
        }
    }

    public class ObjectDataSourceParameter
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class ObjectDataSource
    {
        public ObjectDataSource()
        {
        }

        public ObjectDataSource(object dataSource, string dataMember)
        {
            DataSource = dataSource;
            DataMember = dataMember;
        }

        public object DataSource { get; set; }

        public string DataMember { get; set; }

        public List<ObjectDataSourceParameter> Parameters { get; } = new List<ObjectDataSourceParameter>();

        /// <summary>
        /// DataMember names a property or a method of DataSource; a method's arguments are the
        /// Parameters of the same names.
        /// </summary>
        internal IEnumerable GetRows()
        {
            PropertyInfo property = DataSource.GetType().GetProperty(DataMember);
            if (property != null)
                return (IEnumerable)property.GetValue(DataSource);

            MethodInfo method = DataSource.GetType().GetMethod(DataMember);
            object[] arguments = method.GetParameters()
                .Select(p => Convert.ChangeType(Parameters.First(param => param.Name == p.Name).Value, p.ParameterType))
                .ToArray();
            return (IEnumerable)method.Invoke(DataSource, arguments);
        }
    }

    public class ReportPackager
    {
        public IReportDocument UnpackageDocument(Stream stream)
        {
            using (XmlReader xmlReader = XmlReader.Create(stream))
            {
                return (IReportDocument)new XmlSerialization.ReportXmlSerializer().Deserialize(xmlReader);
            }
        }
    }
}

namespace Telerik.Reporting.XmlSerialization
{
    public class ReportXmlSerializer
    {
        public object Deserialize(XmlReader reader)
        {
            return Read(XElement.Load(reader));
        }

        /// <summary>
        /// An element names a class of Telerik.Reporting and its attributes set string properties; a
        /// child element named after a property fills a list property with the objects of its own
        /// children, or sets any other property to its single child object.
        /// </summary>
        private static object Read(XElement element)
        {
            Type type = typeof(Report).Assembly.GetType("Telerik.Reporting." + element.Name.LocalName, true);
            object value = Activator.CreateInstance(type);
            foreach (XAttribute attribute in element.Attributes())
                type.GetProperty(attribute.Name.LocalName).SetValue(value, attribute.Value);

            foreach (XElement propertyElement in element.Elements())
            {
                PropertyInfo property = type.GetProperty(propertyElement.Name.LocalName);
                if (property.GetValue(value) is IList list)
                {
                    foreach (XElement child in propertyElement.Elements())
                        list.Add(Read(child));
                }
                else
                {
                    property.SetValue(value, Read(propertyElement.Elements().Single()));
                }
            }
            return value;
        }
    }
}

namespace Telerik.Reporting.Processing
{
    public class RenderingResult
    {
        public byte[] DocumentBytes { get; set; }

        public string Extension { get; set; }
    }

    public class ReportProcessor
    {
        public RenderingResult RenderReport(string format, ReportSource reportSource, Hashtable deviceInfo)
        {
            return RenderReport(format, ((InstanceReportSource)reportSource).ReportDocument, deviceInfo);
        }

        public RenderingResult RenderReport(string format, IReportDocument reportDocument, Hashtable deviceInfo)
        {
            var text = new StringBuilder();
            Render((ReportItemBase)reportDocument, text);
            return new RenderingResult
            {
                DocumentBytes = Encoding.UTF8.GetBytes(text.ToString()),
                Extension = format.ToLowerInvariant(),
            };
        }

        /// <summary>
        /// Writes the item's name and the rows of its ObjectDataSource, each row's public property
        /// values tab-separated, then goes down into group headers, items and subreports.
        /// </summary>
        private static void Render(ReportItemBase item, StringBuilder text)
        {
            text.AppendLine(item.Name);
            if ((item as DataItem)?.DataSource is ObjectDataSource dataSource)
            {
                foreach (object row in dataSource.GetRows())
                    text.AppendLine(string.Join("\t", row.GetType().GetProperties().Select(p => p.GetValue(row))));
            }

            if (item is Report report)
            {
                foreach (Group group in report.Groups)
                    Render(group.GroupHeader, text);
            }
            foreach (ReportItemBase child in item.Items)
                Render(child, text);
            if ((item as SubReport)?.ReportSource is InstanceReportSource instance)
                Render((ReportItemBase)instance.ReportDocument, text);
        }
    }
}
