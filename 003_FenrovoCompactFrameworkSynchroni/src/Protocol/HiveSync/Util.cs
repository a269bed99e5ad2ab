/*
 * Static helpers that read HiveSync protocol fields from a parsed element tree. Each one asks a
 * DOMOperationBase helper for a child of eParent by a fixed element name and passes the
 * bElementIsRequired flag through. It then returns the text or number, a presence flag, or a
 * protocol object built around the found element. Command and item lists are built by walking
 * eParent's direct children in document order. When a required item list is empty, DumpParent
 * writes the element's ancestor path to the trace output before the exception is thrown.
 */
namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Globalization;
    using Fenrovo.CompactFramework.Synchronization.Core;
    using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
    using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs.Binary;
    using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;

    /// <summary>
    /// All members are static and the class keeps no fields, so the extractors can be called in any
    /// order and from any parser without shared state.
    /// </summary>
    class Util
    {
        /// <summary>
        /// A ProtocolVersion is constructed even when no text comes back, so its constructor sees
        /// whatever the helper returns for an absent optional ProtoVer.
        /// </summary>
        public static ProtocolVersion extractVerProto(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return new ProtocolVersion(helper.extractElementText(eParent, "ProtoVer", bElementIsRequired));
        }

        public static string extractSessionID(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "SessionID", bElementIsRequired);
        }

        public static string extractClientVersion(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "ClientVer", bElementIsRequired);
        }

        public static string extractDeviceID(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "DeviceID", bElementIsRequired);
        }

        public static string extractDeviceModel(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "DeviceModel", bElementIsRequired);
        }

        public static string extractDeviceSN(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "DeviceSN", bElementIsRequired);
        }

        /// <summary>
        /// MsgID, CmdID, alert Code and RefID are all read as 16-bit values with 0 as the helper's
        /// last argument; extractStatusCode passes StatusCode.OK there instead.
        /// </summary>
        public static short extractMessageID(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementShort(eParent, "MsgID", bElementIsRequired, 0);
        }

        public static SyncHeader extractSyncHeader(DOMOperationBase helper, IElement eParent)
        {
            // The required flag is fixed to true, and the null check below still throws, so a
            // missing Header surfaces as a RepresentationException even if the helper returns null
            // for it.
            IElement eHeader = helper.extractElement(eParent, "Header", true);

            if (eHeader == null)
            {
                // a Header is always required
                throw new RepresentationException("missing Header");
            }

            return new SyncHeader(helper, eHeader);
        }

        public static SyncBody extractSyncBody(DOMOperationBase helper, IElement eParent)
        {
            // Same pattern as extractSyncHeader: Body is requested as required, and a null result
            // still throws here.
            IElement eBody = helper.extractElement(eParent, "Body", true);

            if (eBody == null)
            {
                // a body is always required
                throw new RepresentationException("missing Body");
            }

            return new SyncBody(helper, eBody);
        }

        /// <summary>
        /// Absent Cred yields null rather than an empty Credential, so callers must null-check the
        /// result; Meta and Data below follow the same rule.
        /// </summary>
        public static Credential extractCred(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            IElement eCred = helper.extractElement(eParent, "Cred", bElementIsRequired);

            if (eCred == null)
            {
                return null;
            }
            else
            {
                return new Credential(helper, eCred);
            }
        }

        public static Meta extractMeta(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            IElement eMeta = helper.extractElement(eParent, "Meta", bElementIsRequired);

            if (eMeta == null)
            {
                return null;
            }
            else
            {
                return new Meta(helper, eMeta);
            }
        }

        public static Data extractData(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            IElement eData = helper.extractElement(eParent, "Data", bElementIsRequired);

            if (eData == null)
            {
                return null;
            }
            else
            {
                return new Data(helper, eData);
            }
        }

        /// <summary>
        /// Walks every direct child of eParent itself rather than going through the helper. It maps
        /// each exact, case-sensitive name to its command class and keeps document order. For
        /// example, children Status, Sync, Final give a two-element array [StatusCommand,
        /// SyncCommand], while children holding only Final give zero commands and throw below.
        /// </summary>
        public static AbstractCommand[] extractCommands(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            ArrayList commands = new ArrayList(); // AbstractCommand[]

            foreach (IElement eCommand in eParent.Children)
            {
                string commandname = eCommand.Name;

                if (commandname.Equals("Alert"))
                {
                    commands.Add(new AlertCommand(helper, eCommand));
                }
                else if (commandname.Equals("Exec"))
                {
                    commands.Add(new ExecCommand(helper, eCommand));
                }
                else if (commandname.Equals("Get"))
                {
                    commands.Add(new GetCommand(helper, eCommand));
                }
                else if (commandname.Equals("Put"))
                {
                    commands.Add(new PutCommand(helper, eCommand));
                }
                else if (commandname.Equals("Results"))
                {
                    commands.Add(new ResultsCommand(helper, eCommand));
                }
                else if (commandname.Equals("Status"))
                {
                    commands.Add(new StatusCommand(helper, eCommand));
                }
                else if (commandname.Equals("Sync"))
                {
                    commands.Add(new SyncCommand(helper, eCommand));
                }
                else if (commandname.Equals("Install"))
                {
                    commands.Add(new InstallCommand(helper, eCommand));
                }
                else if (commandname.Equals("Final"))
                {
                    /** Final handled outside this function */
                }
                else
                {
                    // Any child name not listed above, including a listed name in different letter
                    // case, aborts parsing of the whole set of children.
                    throw new RepresentationException(String.Format("Unknown command: {0}", commandname));
                }
            }

            // At least one real command is demanded whatever bElementIsRequired says.
            if (commands.Count < 1)
            {
                // a command is always required within body
                throw new RepresentationException("A message requires at least 1 command in its body");
            }

            // ToArray with the element type produces a real AbstractCommand[], so the as cast
            // yields the typed array.
            return commands.ToArray(typeof(AbstractCommand)) as AbstractCommand[];
        }

        /// <summary>
        /// Final is a pure flag: presence gives true, and its content is never read.
        /// </summary>
        public static bool extractFinal(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            if (helper.extractElement(eParent, "Final", bElementIsRequired) == null)
            {
                return false;
            }

            return true;
        }

        public static string extractType(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "Type", bElementIsRequired);
        }

        public static short extractCommandId(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementShort(eParent, "CmdID", bElementIsRequired, 0);
        }

        public static short extractAlertCode(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementShort(eParent, "Code", bElementIsRequired, 0);
        }

        /// <summary>
        /// The helper's result goes straight into the Item constructor with no null branch, so this
        /// method always returns an Item object and never null.
        /// </summary>
        public static Item extractItem(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            IElement item = helper.extractElement(eParent, "Item", bElementIsRequired);

            return new Item(helper, item);
        }

        /// <summary>
        /// Collects the Item children among eParent's direct children in order and silently ignores
        /// other children, unlike extractCommands, which throws on unknown names. The result is an
        /// untyped ArrayList whose elements are Item.
        /// </summary>
        public static ArrayList extractItems(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            ArrayList itemarray = new ArrayList(); // Item[]

            foreach (IElement eItem in eParent.Children)
            {
                if (eItem.Name == "Item")
                {
                    itemarray.Add(new Item(helper, eItem));
                }
            }

            // An empty list is an error only when items are required; otherwise the empty
            // ArrayList is returned.
            if (bElementIsRequired && itemarray.Count < 1)
            {
                Trace.WriteLine("Error: Item container Command without items");
                // Traces the element's location before throwing, so the log shows where in the
                // message the empty container sat.
                DumpParent(eParent);
                throw new RepresentationException("Item container Command without items");
            }

            return itemarray;
        }

        /// <summary>
        /// Builds a path from the outermost reached ancestor down to eParent by prepending each
        /// level while climbing. For example, an Add element with no children under a Sync with 3
        /// children logs "Element: Sync(Children=3) \ Add(Children=0)".
        /// </summary>
        static void DumpParent(IElement eParent)
        {
            string Dump = string.Empty;

            try
            {
                IElement p = eParent;

                while (p != null)
                {
                    // The child count is the default detail; non-empty Text replaces it, and a
                    // non-null Value is appended directly with no separator.
                    string debug = "Children=" + p.Children.Count;

                    if (p.Text != null && p.Text.Length > 0)
                    {
                        debug = "Text=" + p.Text;
                    }

                    if (p.Value != null)
                    {
                        debug += "Text=" + p.Value.ToString();
                    }

                    // debug always starts non-empty, so every level gets parentheses; the " \ "
                    // separator is added only once Dump already holds a deeper level.
                    Dump = p.Name + (debug.Length > 0 ? ("(" + debug + ")") : "") + (Dump.Length > 0 ? " \\ " : "") + Dump;

                    // The climb stops when the wrapped Element of an ElementImpl has no parent, or
                    // when Parent returns null and ends the loop.
                    if (p is ElementImpl && (p as ElementImpl).Element.Parent == null)
                    {
                        p = null;
                    }
                    else
                    {
                        p = p.Parent;
                    }
                }

                Trace.WriteLine("Element: " + Dump);
            }
            catch (Exception e)
            {
                Trace.WriteLine("Element: " + Dump);
                Trace.WriteLine("Error in DumpParent: " + e.Message);
            }
        }

        public static string extractMessageRef(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "MsgRefID", bElementIsRequired);
        }

        public static short extractCommandRef(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementShort(eParent, "RefID", bElementIsRequired, 0);
        }

        /// <summary>
        /// The value comes from the element named Platform.
        /// </summary>
        public static string extractDevTyp(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "Platform", bElementIsRequired);
        }

        /// <summary>
        /// Because DateTime is a value type, an absent Last yields DateTime.MinValue as its marker.
        /// Parsing uses invariant culture, so the result doesn't depend on the device's regional
        /// settings. Text that DateTime.Parse can't read raises FormatException.
        /// </summary>
        public static DateTime extractLast(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            string lasts = helper.extractElementText(eParent, "Last", bElementIsRequired);
            if (lasts == null)
            {
                return DateTime.MinValue;
            }

            return DateTime.Parse(lasts, DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Same handling as extractLast, applied to the Next element.
        /// </summary>
        public static DateTime extractNext(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            string next = helper.extractElementText(eParent, "Next", bElementIsRequired);
            if (next == null)
            {
                return DateTime.MinValue;
            }

            return DateTime.Parse(next, DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// The byte is cast to SyncType without a range check; C# keeps any numeric value in the
        /// enum even if no named member matches. extractMode reads the same Mode element as an int.
        /// </summary>
        public static SyncType extractSyncType(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return (SyncType)helper.extractElementByte(eParent, "Mode", bElementIsRequired, 0);
        }

        public static string extractAppName(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "AppName", bElementIsRequired);
        }

        public static string extractAppVer(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "AppVer", bElementIsRequired);
        }

        public static string extractCreator(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "Creator", bElementIsRequired);
        }

        /// <summary>
        /// Length, LUID, GUID, MaxRespSize and Offset all pass int.MinValue as the helper's last
        /// argument, while extractMode passes 0.
        /// </summary>
        public static int extractLength(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementInt(eParent, "Length", bElementIsRequired, int.MinValue);
        }

        public static int extractLUID(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementInt(eParent, "LUID", bElementIsRequired, int.MinValue);
        }

        public static int extractGUID(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementInt(eParent, "GUID", bElementIsRequired, int.MinValue);
        }

        public static string extractSessionURI(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "SessionURI", bElementIsRequired);
        }

        public static int extractMaxRespSize(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementInt(eParent, "MaxRespSize", bElementIsRequired, int.MinValue);
        }

        public static int extractMode(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementInt(eParent, "Mode", bElementIsRequired, 0);
        }

        public static int extractOffset(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementInt(eParent, "Offset", bElementIsRequired, int.MinValue);
        }

        /// <summary>
        /// Reads the same Code element name as extractAlertCode, but passes StatusCode.OK rather
        /// than 0.
        /// </summary>
        public static short extractStatusCode(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementShort(eParent, "Code", bElementIsRequired, StatusCode.OK);
        }

        public static string extractStatusDesc(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "Desc", bElementIsRequired);
        }

        /// <summary>
        /// Like extractSyncType, this is an unchecked cast from the byte read by the helper.
        /// </summary>
        public static ReqClientAction extractAction(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return (ReqClientAction)helper.extractElementByte(eParent, "Action", bElementIsRequired, 0);
        }

        public static string extractName(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            return helper.extractElementText(eParent, "Name", bElementIsRequired);
        }

        /// <summary>
        /// MoreData is a presence flag like Final, and its content is ignored.
        /// </summary>
        public static bool extractMoreData(DOMOperationBase helper, IElement eParent, bool bElementIsRequired)
        {
            if (helper.extractElement(eParent, "MoreData", bElementIsRequired) != null)
            {
                return true;
            }

            return false;
        }
    }
}
