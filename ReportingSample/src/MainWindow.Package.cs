/*
 * Loads a packaged report template, binds it to a data object through an object data source,
 * renders it to a chosen format and saves the bytes into a folder named after the output file.
 * Success (path and elapsed seconds) or error messages go to the notification text block. Before
 * rendering, subreports in group headers that hold in-memory report instances are bound,
 * recursively, to the same data source.
 */
namespace ReportingSample
{
    using System;
    using System.IO;
    using System.Windows;
    using Telerik.Reporting;
    using Telerik.Reporting.Processing;
    using DataObjects;

    public partial class MainWindow : Window
    {
        private void PackageButton_Click(object sender, RoutedEventArgs e)
        {
            GenerateReportFromPackage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Report2.trdp"), "PDF", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "output"), "Report2", new MyDataSource());
        }

        protected void GenerateReportFromPackage(string templatePath, string format, string outputPath, string outputFileName, MyDataSource data)
        {
            // The output file name also names a subfolder, so Desktop\output plus "Report2" gives
            // the folder Desktop\output\Report2.
            string outputDirectory = Path.Combine(outputPath, outputFileName);

            if (!Directory.Exists(outputDirectory))
            {
                Directory.CreateDirectory(outputDirectory);
            }

            // Timing starts here, so the reported time covers unpacking and binding as well as
            // rendering.
            DateTime dtStart = DateTime.Now;
            TimeSpan tsProcess;

            Telerik.Reporting.Report report;
            // This runs before the try block, so a missing template or a package that is not a
            // Report throws out of the method instead of reaching the notification text.
            using (var templateStream = File.OpenRead(templatePath))
            {
                report = (Telerik.Reporting.Report)new ReportPackager().UnpackageDocument(templateStream);
            }
            // The report name becomes the saved file's base name.
            report.Name = outputFileName;

            // DataMember names the member of the data object that supplies the rows.
            ObjectDataSource objectDataSource = new ObjectDataSource()
            {
                DataSource = data,
                DataMember = "GetData",
            };
            report.DataSource = objectDataSource;

            // Only group headers are scanned; subreports elsewhere in the main report keep their
            // own data source.
            foreach (Telerik.Reporting.Group group in report.Groups)
            {
                foreach (Telerik.Reporting.ReportItemBase groupHeaderItem in group.GroupHeader.Items)
                {
                    if (groupHeaderItem is Telerik.Reporting.SubReport)
                    {
                        Telerik.Reporting.SubReport subReport = (Telerik.Reporting.SubReport)groupHeaderItem;
                        BindDataToInstanceSubReports(objectDataSource, subReport);
                    }
                }
            }

            try
            {
                ReportProcessor reportProcessor = new ReportProcessor();
                // A null device-info argument leaves the renderer's settings at their defaults.
                var result = reportProcessor.RenderReport(format, report, null);
                tsProcess = DateTime.Now.Subtract(dtStart);

                // The extension comes from the rendering result, e.g. Report2.pdf for PDF.
                string reportFileName = Path.Combine(outputDirectory, $"{report.Name}.{result.Extension}");
                // FileMode.Create overwrites an existing file of the same name.
                using (var sw = new FileStream(reportFileName, FileMode.Create))
                {
                    sw.Write(result.DocumentBytes, 0, result.DocumentBytes.Length);
                }
                this.txtBlkNotifications.Text = $"Document is saved to [{reportFileName}] Processing time: {tsProcess.TotalSeconds}s.";
            }
            catch (Exception ex)
            {
                this.txtBlkNotifications.Text = ex.Message;
                if (ex.InnerException != null)
                {
                    // The inner message is appended with no separator.
                    this.txtBlkNotifications.Text += ex.InnerException.Message;
                }
            }
        }
        /// <summary>
        /// Points a subreport, and every subreport nested in its report's sections, at the same data
        /// source as the main report; only subreports whose source is an in-memory report instance
        /// are bound.
        /// </summary>
        protected void BindDataToInstanceSubReports(ObjectDataSource objectDataSource, Telerik.Reporting.SubReport subReport)
        {
            Telerik.Reporting.Report innerReport = (subReport.ReportSource as Telerik.Reporting.InstanceReportSource)?.ReportDocument as Telerik.Reporting.Report;
            if (innerReport != null)
            {
                innerReport.DataSource = objectDataSource;

                // The search is recursive, and the exact type check skips types derived from
                // SubReport.
                foreach (Telerik.Reporting.ReportItemBase item in innerReport.Items.Find(typeof(Telerik.Reporting.SubReport), true))
                {
                    if (item.GetType() == typeof(Telerik.Reporting.SubReport))
                    {
                        Telerik.Reporting.SubReport childSubReport = (Telerik.Reporting.SubReport)item;
                        BindDataToInstanceSubReports(objectDataSource, childSubReport);
                    }
                }

            }
        }
    }
}
