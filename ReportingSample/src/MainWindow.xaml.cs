/*
 * Loads a report template from XML, binds one shared data object to the report, its tables and its
 * subreports, renders it to a chosen format, writes the file and opens it. A button click calls
 * GenerateReport with fixed paths and a new MyDataSource. GenerateReport gives each table that
 * already has a data source, and each subreport, a source of its own over that same data object.
 * Each subreport goes through BindDataToSubReports, which loads the subreport's own template and
 * puts it in place. Any error stops the run, and its message is shown in the notification text
 * block.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows;
using System.Xml;
using DataObjects;
using Telerik.Reporting;
using Telerik.Reporting.Processing;
using Telerik.Reporting.XmlSerialization;

namespace ReportingSample
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The template is read from the application folder, and the result is written as
            // test.pptx to an "output" folder on the desktop, in PPTX format.
            GenerateReport(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Report1.trdx"), "PPTX", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "output"), "test.pptx", new MyDataSource());
        }

        protected void GenerateReport(string templatePath, string format, string outputPath, string outputFileName,  MyDataSource data)
        {
            try
            {
                ReportProcessor reportProcessor = new ReportProcessor();

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;

                Report report;
                using (XmlReader xmlReader = XmlReader.Create(templatePath, settings))
                {
                    ReportXmlSerializer xmlSerializer = new ReportXmlSerializer();
                    report = (Report)xmlSerializer.Deserialize(xmlReader);
                }

                // The second argument is the data member, so the report's Name selects which
                // member of the data object feeds the report.
                ObjectDataSource objectDataSource = new ObjectDataSource(data, report.Name);

                report.DataSource = objectDataSource;

                // The true argument makes the search include nested items, not only top-level
                // ones.
                ReportItemBase[] items = report.Items.Find(typeof(Telerik.Reporting.Table), true); //lists items in a collection
                foreach (ReportItemBase item in items)
                {
                    DataItem dataItem = item as DataItem;
                    if (dataItem != null)
                    {
                        // Tables without a data source of their own are left unchanged.
                        if (dataItem.DataSource != null)
                        {
                            // Each table that has its own data source gets a source of its own over
                            // the same data, with its DataMember and parameters.
                            ObjectDataSource tableDataSource = new ObjectDataSource(data, ((ObjectDataSource)dataItem.DataSource).DataMember);

                            // The template's parameters are copied so the new source passes the
                            // same values as before.
                            foreach (var param in ((ObjectDataSource)dataItem.DataSource).Parameters)
                            {
                                tableDataSource.Parameters.Add(param);
                            }

                            dataItem.DataSource = tableDataSource;
                        }
                    }
                }

                var subReports = report.Items.Find(typeof(SubReport), true);

                foreach(var subReport in subReports)
                {
                    // This check guards the cast below, so only actual SubReport items are bound.
                    if(subReport is SubReport)
                        BindDataToSubReports(new ObjectDataSource(data, subReport.Name), (SubReport)subReport);
                }

                InstanceReportSource instanceReportSource = new InstanceReportSource
                {
                    ReportDocument = report
                };

                // The empty Hashtable passes no device information to the renderer.
                RenderingResult result = reportProcessor.RenderReport(format, instanceReportSource, new Hashtable());

                string fileName = Path.Combine(outputPath, outputFileName);
                // CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists(outputPath))
                    Directory.CreateDirectory(outputPath);

                // FileMode.Create replaces a file of the same name if one already exists.
                using (FileStream fs = new FileStream(fileName, FileMode.Create))
                {
                    fs.Write(result.DocumentBytes, 0, result.DocumentBytes.Length);
                }

                // UseShellExecute opens the file in whatever program is associated with its
                // extension.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(fileName) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                this.txtBlkNotifications.Text = ex.Message;
            }
        }

        /// <summary>
        /// The given source already uses the subreport item's name as its data member. This method
        /// adds the subreport template's parameters to it and swaps the file reference for the
        /// loaded report.
        /// </summary>
        protected void BindDataToSubReports(ObjectDataSource objectDataSource, SubReport subReport)
        {
            // The subreport's source, as text, is taken as a file name relative to the application folder.
            string templatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, subReport.ReportSource.ToString());
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;

            using (XmlReader xmlReader = XmlReader.Create(templatePath, settings))
            {
                ReportXmlSerializer xmlSerializer = new ReportXmlSerializer();
                Report report = (Report)xmlSerializer.Deserialize(xmlReader);

                // The cast assumes the subreport template's data source is an ObjectDataSource.
                foreach (var param in ((ObjectDataSource)report.DataSource).Parameters)
                {
                    objectDataSource.Parameters.Add(param);
                }
                report.DataSource = objectDataSource;

                InstanceReportSource instanceReportSource = new InstanceReportSource
                {
                    ReportDocument = report
                };

                // From here on, the subreport renders this loaded report object rather than
                // resolving its original reference.
                subReport.ReportSource = instanceReportSource;
            }
        }
    }
}
