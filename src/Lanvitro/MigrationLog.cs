/*
 * Keeps a running log of migration messages in two files in the roaming per-user application-data
 * folder: one XML and one HTML. Each AddMigrationMessage call reads the whole XML log back, adds
 * one item, rewrites the XML and rebuilds the HTML from it. It then raises EventUpdateProgressInfo
 * so a form can show progress. File names come from SubReportName plus a timestamp taken when that
 * name is set. Setting a new name therefore starts new files, and calls made before any name is
 * set share one unsuffixed pair. All state is static and shared by every caller, and every message
 * costs a full read and rewrite of both files.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

namespace Lanvitro {
    public static class MigrationLog {

        private static string msSubReportName = string.Empty;
        /// <summary>
        /// This is a 14-digit yyyyMMddHHmmss stamp that becomes part of both file names, so all
        /// messages logged under one SubReportName go to the same pair of files.
        /// </summary>
        private static string msDateTime = string.Empty;
        public static string msParm1 = string.Empty;
        public static string msParm2 = string.Empty;
        public static string msParm3 = string.Empty;

        /// <summary>
        /// The name of the sub report e.g. "JobLog"
        /// </summary>
        public static string SubReportName {
            get { return msSubReportName; }
            set {
                msSubReportName = value;
                // Setting null or an empty name leaves the previous stamp in place; only a
                // non-empty name takes a fresh one.
                if (!String.IsNullOrEmpty(msSubReportName)) {
                    msDateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
                }
            }
        }

        /// <summary>
        /// The arguments are, in order, category, item code, employee and a fourth value, which is
        /// the details from AddMigrationMessage or a counter from ProgressInfo.
        /// </summary>
        public static event Action<string, string, string, string> EventUpdateProgressInfo = null;

        /// <summary>
        /// caller updates the progress on the migration form
        /// </summary>
        /// <param name="psParm1"></param>
        /// <param name="psParm2"></param>
        /// <param name="psParm3"></param>
        /// <param name="psParm4"></param>
        /// psParm4 is a counter to help see migration's progress
        public static void UpdateProgressInfo(string psParm1, string psParm2, string psParm3, string psParm4) {
            // When no handler is attached, progress updates are simply dropped.
            if (EventUpdateProgressInfo != null) {
                EventUpdateProgressInfo(psParm1, psParm2, psParm3, psParm4);
            }
        }

        /// <summary>
        /// Get the migration log file path.
        /// </summary>
        public static string GetMigrationLogFilePath(MessageFormatEnum peMessageFormat) {
            string sMigrationLogFileName = null;
            // Xml gives the .xml name; Html and any other value give the .html name. For example,
            // name "JobLog" gives "MigrationLogJobLog" + the 14-digit stamp + ".xml".
            switch (peMessageFormat) {
                case MessageFormatEnum.Xml:
                    sMigrationLogFileName = "MigrationLog" + msSubReportName + msDateTime + ".xml";
                    break;
                case MessageFormatEnum.Html:
                    sMigrationLogFileName = "MigrationLog" + msSubReportName + msDateTime + ".html";
                    break;
                default:
                    sMigrationLogFileName = "MigrationLog" + msSubReportName + msDateTime + ".html";
                    break;
            }
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), 
                "Lanvitro", 
                sMigrationLogFileName);
        }

        /// <summary>
        /// Determine whether the migration log file exists.
        /// </summary>
        public static bool MigrationLogExists(MessageFormatEnum peMessageFormat) {
            return File.Exists(GetMigrationLogFilePath(peMessageFormat));
        }

        /// <summary>
        /// Deserialize the migration messages from the XML log file.
        /// </summary>
        private static MigrationMessages DeserializeMigrationMessages() {
            MigrationMessages oMigrationMessages = null;
            // A missing XML file yields an empty collection, so the first message of a report
            // starts a new log.
            if (MigrationLogExists(MessageFormatEnum.Xml)) {
                XmlSerializer migrationMessageSerializer = new XmlSerializer(typeof(MigrationMessages));
                // The stream is closed also when deserializing throws.
                using (FileStream reader = new FileStream(GetMigrationLogFilePath(MessageFormatEnum.Xml), FileMode.Open))
                {
                    XmlReader migrationMessageReader = XmlReader.Create(reader);
                    // A file that is not valid log XML makes Deserialize throw, and the exception
                    // goes to the AddMigrationMessage caller.
                    oMigrationMessages = (MigrationMessages)migrationMessageSerializer.Deserialize(migrationMessageReader);
                }
            } else {
                oMigrationMessages = new MigrationMessages();
            }
            return oMigrationMessages;
        }

        /// <summary>
        /// Serialize the migration messages to the XML log file.
        /// </summary>
        private static void SerializeMigrationMessages(MigrationMessages pMigrationMessages) {
            if (MigrationLogExists(MessageFormatEnum.Xml)) {
                File.Delete(GetMigrationLogFilePath(MessageFormatEnum.Xml));
            }
            XmlSerializerNamespaces oXmlSerializerNamespaces = new XmlSerializerNamespaces();
            XmlWriterSettings oXmlWriterSettings = new XmlWriterSettings();
            // No XML declaration is written, so this Encoding setting is not recorded in the
            // output. The text is saved by File.WriteAllText, which writes UTF-8.
            oXmlWriterSettings.Encoding = Encoding.UTF8;
            oXmlWriterSettings.Indent = true;
            oXmlWriterSettings.OmitXmlDeclaration = true;
            StringBuilder sbXmlStringBuilder = new StringBuilder();
            XmlSerializer serializer = new XmlSerializer(typeof(MigrationMessages));
            // The XML is built in memory first, so the file on disk is replaced only once
            // serialization has finished.
            using (XmlWriter writer = XmlWriter.Create(sbXmlStringBuilder, oXmlWriterSettings)) {
                serializer.Serialize(writer, pMigrationMessages, oXmlSerializerNamespaces);
            }
            // Creates the log folder on first use; if it already exists, nothing changes.
            Directory.CreateDirectory(Path.GetDirectoryName(GetMigrationLogFilePath(MessageFormatEnum.Xml)));
            File.WriteAllText(GetMigrationLogFilePath(MessageFormatEnum.Xml), sbXmlStringBuilder.ToString());
        }

        /// <summary>
        /// Generate the HTML migration log from the XML log file.
        /// </summary>
        private static void GenerateHtmlMigrationLog() {

            // Reads the XML that SerializeMigrationMessages has just written, so this must run
            // after it.
            string sMigrationLogHtml = File.ReadAllText(GetMigrationLogFilePath(MessageFormatEnum.Xml));

            // The longer instance-namespace URI must be removed before the plain schema URI,
            // because the shorter one is its prefix; the other order would leave "-instance"
            // behind.
            sMigrationLogHtml = sMigrationLogHtml.Replace(@"http://www.w3.org/2001/XMLSchema-instance", string.Empty);

            sMigrationLogHtml = sMigrationLogHtml.Replace(@"http://www.w3.org/2001/XMLSchema", string.Empty);

            // After the URIs are gone, an attribute such as ` xmlns:xsi="…"` has become `
            // xmlns:xsi=""`. This line drops the `=""`, and the next two lines drop the bare
            // names. Every `=""` in the file is removed, including any inside message text.
            sMigrationLogHtml = sMigrationLogHtml.Replace(@"=""""", string.Empty);

            sMigrationLogHtml = sMigrationLogHtml.Replace(@" xmlns:xsi", string.Empty);
 
            sMigrationLogHtml = sMigrationLogHtml.Replace(@" xmlns:xsd", string.Empty);

            StringBuilder sbHtmlHeadingStringBuilder = new StringBuilder();
            sbHtmlHeadingStringBuilder.AppendLine("<html>");
            sbHtmlHeadingStringBuilder.AppendLine("<head>");
            sbHtmlHeadingStringBuilder.AppendLine("<title>Lanvitro Payroll Migration Log</title>");
            sbHtmlHeadingStringBuilder.AppendLine("</head>");
            sbHtmlHeadingStringBuilder.AppendLine("<body>");
            sbHtmlHeadingStringBuilder.AppendLine("<h1>Lanvitro Payroll Migration Log : " + msSubReportName + "</h1>");
            sbHtmlHeadingStringBuilder.AppendLine("<table border=\"1\">");
            sbHtmlHeadingStringBuilder.AppendLine("<tr>");
            sbHtmlHeadingStringBuilder.AppendLine("<th>Timestamp</th>");
            sbHtmlHeadingStringBuilder.AppendLine("<th>Severity</th>");
            sbHtmlHeadingStringBuilder.AppendLine("<th>Category</th>");
            sbHtmlHeadingStringBuilder.AppendLine("<th>Lanvitro Item Code</th>");
            sbHtmlHeadingStringBuilder.AppendLine("<th>Lanvitro Employee</th>");
            sbHtmlHeadingStringBuilder.AppendLine("<th>Message Details</th>");
            sbHtmlHeadingStringBuilder.AppendLine("</tr>");

            // This only matches once the namespace attributes are stripped, leaving the root start
            // tag exactly "<MigrationMessages>". The root is never self-closing here, because
            // AddMigrationMessage always adds an item before this runs.
            sMigrationLogHtml = sMigrationLogHtml.Replace(@"<MigrationMessages>", sbHtmlHeadingStringBuilder.ToString());

            StringBuilder sbHtmlFooterStringBuilder = new StringBuilder();
            sbHtmlFooterStringBuilder.AppendLine("</table>");
            sbHtmlFooterStringBuilder.AppendLine("</body>");
            sbHtmlFooterStringBuilder.AppendLine("</html>");

            sMigrationLogHtml = sMigrationLogHtml.Replace(@"</MigrationMessages>", sbHtmlFooterStringBuilder.ToString());

            // Only the tags are replaced, so message text holding these names stays as it is
            // (the serializer escapes the angle brackets of the text).
            sMigrationLogHtml = sMigrationLogHtml.Replace(@"<MessageItem>", "<tr>").Replace(@"</MessageItem>", "</tr>");
            // Each field becomes one cell. The serializer writes fields in declaration order,
            // which matches the header column order.
            sMigrationLogHtml = sMigrationLogHtml.Replace(@"<MessageTimestamp>", "<td>").Replace(@"</MessageTimestamp>", "</td>");
            sMigrationLogHtml = sMigrationLogHtml.Replace(@"<MessageSeverity>", "<td>").Replace(@"</MessageSeverity>", "</td>");
            sMigrationLogHtml = sMigrationLogHtml.Replace(@"<MessageCategory>", "<td>").Replace(@"</MessageCategory>", "</td>");
            sMigrationLogHtml = sMigrationLogHtml.Replace(@"<LanvitroItemCode>", "<td>").Replace(@"</LanvitroItemCode>", "</td>");
            sMigrationLogHtml = sMigrationLogHtml.Replace(@"<LanvitroEmployee>", "<td>").Replace(@"</LanvitroEmployee>", "</td>");
            sMigrationLogHtml = sMigrationLogHtml.Replace(@"<MessageDetails>", "<td>").Replace(@"</MessageDetails>", "</td>");

            if (MigrationLogExists(MessageFormatEnum.Html)) {
                File.Delete(GetMigrationLogFilePath(MessageFormatEnum.Html));
            }

            // The HTML file is fully rebuilt on every call, so it always mirrors the whole XML
            // log.
            File.WriteAllText(GetMigrationLogFilePath(MessageFormatEnum.Html), sMigrationLogHtml);
        }

        /// <summary>
        /// Add a migration message item for output.
        /// </summary>
        public static void AddMigrationMessage(MessageSeverityEnum peMessageSeverity, string psMessageCategory,
            string psLanvitroItemCode, int piLanvitroEmployee, string psMessageDetails) {

            // Each call loads every earlier message, so the log keeps growing across calls within
            // one report.
            MigrationMessages oMigrationMessages = DeserializeMigrationMessages();

            // The timestamp is formatted with the current culture's default date and time format.
            string sMessageTimeStamp = DateTime.Now.ToString();

            string sMessageSeverity = null;
            // Any severity outside the three named values is logged as Information.
            switch (peMessageSeverity) {
                case MessageSeverityEnum.Error:
                    sMessageSeverity = "Error";
                    break;
                case MessageSeverityEnum.Warning:
                    sMessageSeverity = "Warning";
                    break;
                case MessageSeverityEnum.Information:
                    sMessageSeverity = "Information";
                    break;
                default:
                    sMessageSeverity = "Information";
                    break;
            }

            // Blank values become "." because the serializer leaves out null fields. Without an
            // element for each field, an HTML row would lose a cell and its columns would shift.
            if (string.IsNullOrWhiteSpace(psMessageCategory)) {
                psMessageCategory = ".";
            }

            if (string.IsNullOrWhiteSpace(psLanvitroItemCode)) {
                psLanvitroItemCode = ".";
            }

            if (string.IsNullOrWhiteSpace(psMessageDetails)) {
                psMessageDetails = ".";
            }

            string sLanvitroEmployee = null;
            // Zero or below means no employee. The shorter overloads pass 0, so their rows show
            // ".".
            if (piLanvitroEmployee <= 0) {
                sLanvitroEmployee = ".";
            } else {
                sLanvitroEmployee = piLanvitroEmployee.ToString();
            }

            MigrationMessageItem oMigrationMessageItem = new MigrationMessageItem();
            oMigrationMessageItem.MessageTimestamp = sMessageTimeStamp;
            oMigrationMessageItem.MessageSeverity = sMessageSeverity;
            oMigrationMessageItem.MessageCategory = psMessageCategory;
            oMigrationMessageItem.LanvitroItemCode = psLanvitroItemCode;
            oMigrationMessageItem.LanvitroEmployee = sLanvitroEmployee;
            oMigrationMessageItem.MessageDetails = psMessageDetails;

            oMigrationMessages.MessageItems.Add(oMigrationMessageItem);

            // The XML must be saved before the HTML is generated, since the HTML is built from the
            // saved file.
            SerializeMigrationMessages(oMigrationMessages);

            GenerateHtmlMigrationLog();

            // Handlers receive the values after placeholder substitution, with the message details
            // in the fourth position.
            UpdateProgressInfo(psMessageCategory, psLanvitroItemCode, sLanvitroEmployee, psMessageDetails);
        }

        /// <summary>
        /// Add a migration message item for output (no message details).
        /// </summary>
        public static void AddMigrationMessage(MessageSeverityEnum peMessageSeverity, string psMessageCategory,
            string psLanvitroItemCode) {
            // Logs with no employee and no details, so both cells show ".".
            AddMigrationMessage(peMessageSeverity, psMessageCategory, psLanvitroItemCode, 0, null);
        }

        /// <summary>
        /// Add a migration message item for output (message details).
        /// </summary>
        public static void AddMigrationMessage(MessageSeverityEnum peMessageSeverity, string psMessageCategory,
            string psLanvitroItemCode, string psMessageDetails) {
            AddMigrationMessage(peMessageSeverity, psMessageCategory, psLanvitroItemCode, 0, psMessageDetails);
        }

        /// <summary>
        /// Add a migration message item for output (no message details).
        /// </summary>
        public static void AddMigrationMessage(MessageSeverityEnum peMessageSeverity, string psMessageCategory,
            string psLanvitroItemCode, int piLanvitroEmployee) {
            AddMigrationMessage(peMessageSeverity, psMessageCategory, psLanvitroItemCode, piLanvitroEmployee, null);
        }

        /// <summary>
        /// Raises the progress event only; nothing is written to either log file.
        /// </summary>
        public static void ProgressInfo(string psMessageCategory,
            string psLanvitroItemCode, string psLanvitroEmployee, string psItemCounter = "") {
            // Throws if psLanvitroEmployee is null.
            UpdateProgressInfo(psMessageCategory, psLanvitroItemCode, psLanvitroEmployee.ToString(), psItemCounter);
        }
    }

    /// <summary>
    /// Root of the XML log; an empty namespace keeps the element names unqualified, which the HTML
    /// conversion's plain tag matching relies on.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [XmlTypeAttribute(AnonymousType = true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MigrationMessages {

        /// <summary>
        /// Items are written straight under the root as &lt;MessageItem&gt; elements with no
        /// wrapper element; GenerateHtmlMigrationLog turns each one into a table row.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="MessageItem")]
        public List<MigrationMessageItem> MessageItems = new List<MigrationMessageItem>();
    }

    /// <summary>
    /// Each field's name is also its XML element name, and GenerateHtmlMigrationLog matches those
    /// names literally. Renaming a field would leave its tags unconverted in the HTML.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MigrationMessageItem {

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MessageTimestamp;

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MessageSeverity;

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MessageCategory;

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LanvitroItemCode;

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LanvitroEmployee;

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MessageDetails;
    }
}
