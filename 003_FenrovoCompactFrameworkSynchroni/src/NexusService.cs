/*
 * Runs a client synchronization session against a server. Each round trip packs the queued
 * outgoing commands into one message, sends it through the transport, and pairs every returned
 * command with the outgoing command that has the same CmdID. The response handlers read or write
 * the local database through _sqlHelper and queue follow-up commands, so the exchange keeps itself
 * going until an alert moves _currentState to DONE. The public entry points store the
 * configuration and notifier before RunSync resets per-run state, queues an opening alert and
 * loops over SendCommands. Commands whose data comes in chunks stay queued with an advanced offset
 * and are sent again in the next round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Collections.Specialized;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Synchronization.Client;
using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Core.Security;
using Fenrovo.CompactFramework.Synchronization.Protocol;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs.Binary;
using Fenrovo.CompactFramework.Synchronization.Properties;
using Meta = Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Meta;

namespace Fenrovo.CompactFramework.Synchronization
{
    /// <summary>
    /// One instance keeps its command lists, message counter and codec between runs, while
    /// InitializeSync resets the per-run fields. Runs share all this state, so they must not
    /// overlap on the same instance.
    /// </summary>
    public class NexusService : INexusService
    {
        /// <summary>
        /// Content type passed to the transport with every request.
        /// </summary>
        private const string m_strContentType = "application/vnd.hivesync.bin";
        /// <summary>
        /// Meta.Name used for file transfers; the file path travels in Meta.Type.
        /// </summary>
        public const string FILETABLE = "__Nexus_FILE";
        /// <summary>
        /// Meta.Name used for structure requests; Meta.Type then holds TABLELIST, CMDLIST or a
        /// table name.
        /// </summary>
        public const string DATASET = "__Nexus_DS";
        /// <summary>
        /// Treated like DATASET when outgoing Get commands are logged, and ignored when its results
        /// come back.
        /// </summary>
        public const string CMDTABLE = "__Nexus_CMD";
        /// <summary>
        /// Meta.Type that asks for the list of tables; each returned item names one table whose
        /// structure is requested next.
        /// </summary>
        public const string TABLELIST = "__Nexus_Tables";
        public const string CMDLIST = "__Nexus_Commands";
        private bool m_bUseEncryption;
        /// <summary>
        /// Incremented once per message in CreateClientMessage and not reset by InitializeSync, so
        /// message numbers continue across runs of one instance.
        /// </summary>
        private short msgId;
        /// <summary>
        /// Empty until a response carries a session ID; a change of value triggers RedirectTo and
        /// is sent back in later headers.
        /// </summary>
        private string _strSyncSessionID = string.Empty;
        /// <summary>
        /// Pre-incremented for each queued command, so the first command of a run gets ID 1;
        /// responses are matched on these IDs.
        /// </summary>
        private short _cmdId;
        /// <summary>
        /// Commands waiting for an answer. A command leaves the list on an OK status, or once
        /// neither side flags more data.
        /// </summary>
        private readonly CommandList m_aCmdsOut;
        private readonly CommandList m_aCmdsIn;
        private static readonly ILog Log = LogManager.GetLogger(typeof(NexusService));
        /// <summary>
        /// Null for a plain sync. Otherwise it holds a named operation that is appended to AppName
        /// and makes the code queue Exec commands instead of Sync.
        /// </summary>
        private string _currentExecCmd;
        /// <summary>
        /// Taken from the DeviceID header of the first response. It is compared with the GUID
        /// stored by the last run and passed to MarkComplete.
        /// </summary>
        private string _nexusServerGUID;
        /// <summary>
        /// Parameters sent as items of the Exec command; each key becomes an item name.
        /// </summary>
        private NameValueCollection _currentExecParams;

        /// <summary>
        /// Code page shared by the codec, Data, the credentials and the decoding of install item
        /// strings.
        /// </summary>
        private static int _codePage = 65001;
        /// <summary>
        /// Set again from the Platform header of every response and echoed back as a suffix of the
        /// outgoing platform string.
        /// </summary>
        private bool _sameStructure;
        /// <summary>
        /// Taken from _sqlHelper.IsNewDatabase at the start of each run and sent as the SameApp
        /// platform suffix.
        /// </summary>
        private bool _sameApplication;
        /// <summary>
        /// When true, ExecuteGetCommand deletes all records of a table before writing the received
        /// rows, and the platform string gets a SyncAndRefresh suffix.
        /// </summary>
        private bool _syncAndRefresh;
        /// <summary>
        /// Set once the last install chunk arrives; after that, further INSTALL_APPLICATION alerts
        /// in the same run are ignored.
        /// </summary>
        private bool _installExecuted;

        /// <summary>
        /// Passed by reference to the transport so it can update it; cleared whenever a request
        /// returns a code other than 200.
        /// </summary>
        private string _cookie = "";
        /// <summary>
        /// Replaced with a fresh codec after every request by InitPackager.
        /// </summary>
        private MessagePackager packager;
        /// <summary>
        /// Built from SyncUrl in each run and rebuilt by RedirectTo when the server assigns a
        /// session.
        /// </summary>
        private Transport _oTransport;
        /// <summary>
        /// Download being assembled from chunked file Get results. It is null between files and
        /// reset even when the final move fails.
        /// </summary>
        private FileTransferInfo fti;
        /// <summary>
        /// Open output stream for install package chunks. It stays open across rounds while the
        /// server reports more data.
        /// </summary>
        private FileStream _fileNewApk;
        /// <summary>
        /// Table count and running index that drive progress while table structures are created.
        /// </summary>
        private int _countTablesStructure;
        private int _indexTablesStructure;
        /// <summary>
        /// Progress counters for record and file transfers. Each batch of Sync or Exec results
        /// resets them.
        /// </summary>
        private int _nowProgress;
        private int _totalProgress;

        private NexusConfiguration _configNexus;
        private INexusNotifier _notifier;
        private INexusSQLHelper _sqlHelper;

        /// <summary>
        /// When true and an install package was written, no structure requests are queued; the flag
        /// is also sent as a platform suffix.
        /// </summary>
        private bool _silentDbUpdate = true;
        /// <summary>
        /// Protocol version placed in every message header.
        /// </summary>
        private static readonly ProtocolVersion CurrentVersion = new ProtocolVersion("3.1");

        /// <summary>
        /// Session state: INIT moves to INSTALL, UPDATE or SYNC as alerts arrive, and the main loop
        /// stops at DONE.
        /// </summary>
        private ClientState _currentState = ClientState.INIT;
        /// <summary>
        /// Retry count and interval given to every HTTPTransport this class creates.
        /// </summary>
        private int m_retriesNo = 1;
        private int m_retryInterval = 10;

        /// <summary>
        /// The command lists are created once here and only cleared per run. The codec is ready
        /// before the first message is built.
        /// </summary>
        public NexusService()
        {
            m_aCmdsOut = new CommandList(false);
            m_aCmdsIn = new CommandList(true);

            InitPackager();
        }

        /// <summary>
        /// Resets per-run state and opens the database helper. It needs _configNexus and _notifier,
        /// which the public entry points set before calling RunSync. It reports the start of the
        /// run.
        /// </summary>
        private void InitializeSync()
        {
            _sqlHelper = new NexusSQLiteHelper();
            _strSyncSessionID = string.Empty;
            _cmdId = 0;
            _sameStructure = false;
            _syncAndRefresh = false;
            _installExecuted = false;
            _cookie = "";
            _currentState = ClientState.INIT;
            _nexusServerGUID = null;
            // A fresh transport per run drops any redirect from an earlier session.
            _oTransport = new HTTPTransport(_configNexus.SyncUrl, m_retriesNo, m_retryInterval);

            _notifier.NotifyStatus(Resources.SyncMessage_Init);

            // The database is prepared only when the configuration needs a SQL connection;
            // IsNewDatabase is read from the helper either way.
            if (_configNexus.IsRequiredSQLConnection)
            {
                _sqlHelper.InitializeSyncronization(_configNexus, _currentExecCmd);
            }

            _sameApplication = _sqlHelper.IsNewDatabase;

            // Closes a package stream left open by an earlier failed run, so a new install starts
            // with a new file.
            if (_fileNewApk != null)
                _fileNewApk.Dispose();

            _fileNewApk = null;
        }

        /// <summary>
        /// Drives one run. It returns true when the loop ends at DONE and false when a non-protocol
        /// error stops it; a ProtocolException reaches the caller instead. In every path that ends
        /// normally, the helper is marked complete and disposed.
        /// </summary>
        private bool RunSync()
        {
            bool isOk = true;

            try
            {
                InitializeSync();

                m_aCmdsIn.Clear();
                m_aCmdsOut.Clear();

                // Generate initial list of commands to send
                if (_currentExecCmd != null)
                {
                    // An Exec run opens with EXEC_MESSAGE and a plain sync with NEXT_MESSAGE; the
                    // server's status reply to this alert decides the next steps.
                    m_aCmdsOut.Add(new AlertCommand(++_cmdId, AlertCode.EXEC_MESSAGE));
                }
                else
                {
                    m_aCmdsOut.Add(new AlertCommand(++_cmdId, AlertCode.NEXT_MESSAGE));
                }
            }
            catch (Exception e)
            {
                // A setup failure disposes the helper and rethrows as a ProtocolException, so no
                // round trip is made.
                isOk = false;

                if (_sqlHelper != null)
                    _sqlHelper.Dispose();

                _sqlHelper = null;

                _notifier.NotifyError(Resources.SyncError_InitSync, e);
                throw new ProtocolException(Resources.SyncError_InitSync, e);
            }
            // Each pass is one request and its response; the handlers change the state and queue
            // the commands for the next pass.
            while (_currentState != ClientState.DONE)
            {
                try
                {
                    // When nothing is left to answer, a NEXT_MESSAGE alert is queued so the
                    // request still carries a command and the server can send the next
                    // instruction.
                    if (m_aCmdsOut.IsEmpty())
                    {
                        _notifier.NotifyStatus(Resources.SyncMessage_PrepareSyncData);
                        m_aCmdsOut.Add(new AlertCommand(++_cmdId, AlertCode.NEXT_MESSAGE));
                    }

                    SendCommands();
                }
                catch(ProtocolException e)
                {
                    // Protocol errors clear both lists, release the helper and the package stream,
                    // and rethrow, so MarkComplete below is skipped.
                    m_aCmdsOut.Clear();
                    m_aCmdsIn.Clear();

                    _notifier.NotifyError(null, e);
                    isOk = false;

                    if (_sqlHelper != null)
                        _sqlHelper.Dispose();

                    _sqlHelper = null;

                    if (_fileNewApk != null)
                        _fileNewApk.Dispose();

                    _fileNewApk = null;
                    throw e;
                }
                catch (Exception e)
                {
                    // Other errors end the loop; the method then marks the run complete with
                    // failure code 1 and returns false.
                    m_aCmdsOut.Clear();
                    m_aCmdsIn.Clear();

                    _notifier.NotifyError(null, e);
                    isOk = false;

                    // Out of memory, or a message whose text contains the SESSION_ABORTED or
                    // SESSION_DECLINED code in parentheses, also sets the state to DONE before the
                    // loop is left.
                    if (e is OutOfMemoryException || e.Message.IndexOf(string.Format("({0})", StatusCode.SESSION_ABORTED)) != -1 || e.Message.IndexOf(string.Format("({0})", StatusCode.SESSION_DECLINED)) != -1)
                    {
                        _currentState = ClientState.DONE;
                    }

                    break;
                }
            }

            //Terminate the DB connection.
            if (_configNexus.IsRequiredSQLConnection)
                if (_sqlHelper != null)
                    _sqlHelper.MarkComplete(_nexusServerGUID, isOk ? 0 : 1);

            if (_sqlHelper != null)
                _sqlHelper.Dispose();

            _sqlHelper = null;

            return isOk;
        }

        /// <summary>
        /// Builds a new codec with the shared code page and sets the same code page on Data.
        /// </summary>
        private void InitPackager()
        {
            packager = new BinaryCodec(_codePage);
            Data.CodePage = _codePage;
        }

        /// <summary>
        /// Performs one round trip. It logs and sends all queued commands, checks the session and
        /// server identity from the header, then pairs each returned command with its outgoing
        /// command and runs that command's handler, which may queue more commands.
        /// </summary>
        private void SendCommands()
        {
            //Log Outcomming
            foreach (AbstractCommand s in m_aCmdsOut)
            {
                if (s is AlertCommand)
                {
                    _notifier.LogMessage(string.Format("{0} {1} {2} {3}", ((AlertCommand)s).Name, ((AlertCommand)s).CmdID, ((AlertCommand)s).AlertCode.ToString(), _strSyncSessionID), false);
                }
                else if (s is InstallCommand)
                {
                    _notifier.LogMessage(string.Format("{0} {1} {2}", ((InstallCommand)s).Name, ((InstallCommand)s).CmdID, _strSyncSessionID), false);
                }
                else if (s is SyncCommand)
                {
                    _notifier.LogMessage(string.Format("{0} {1} {2} {3}", ((SyncCommand)s).Name, ((SyncCommand)s).CmdID, ((SyncCommand)s).Meta.SyncMode.ToString(), _strSyncSessionID), false);
                }
                else if (s is GetCommand)
                {
                    // For structure requests the Name is the constant DATASET or CMDTABLE, so the
                    // Type, such as a table name, is logged instead.
                    _notifier.LogMessage(string.Format("{0} {1} {2} {3}", ((GetCommand)s).Name, ((GetCommand)s).CmdID, ((GetCommand)s).Meta.Name == DATASET || ((GetCommand)s).Meta.Name == CMDTABLE ? ((GetCommand)s).Meta.Type : ((GetCommand)s).Meta.Name, _strSyncSessionID), false);
                }
                else if (s is PutCommand)
                {
                    _notifier.LogMessage(string.Format("{0} {1} {2} {3}", ((PutCommand)s).Name, ((PutCommand)s).CmdID, ((PutCommand)s).Meta.Name, _strSyncSessionID), false);
                }
                else if (s is ExecCommand)
                {
                    _notifier.LogMessage(string.Format("{0} {1} {2} {3}", ((ExecCommand)s).Name, ((ExecCommand)s).CmdID, ((ExecCommand)s).Meta.Name, _strSyncSessionID), false);
                }
            }

            Message msg = CreateClientMessage(m_aCmdsOut.ToArray());

            // An Exec run tells the server the operation name through AppName, for example "MyApp"
            // and "SendDb" become "MyApp\SendDb".
            if (!string.IsNullOrEmpty(_currentExecCmd))
            {
                msg.Header.AppName = msg.Header.AppName + "\\";
                msg.Header.AppName = msg.Header.AppName + _currentExecCmd;
            }

            Message resMsg = SendMessage(msg);
            // The first response always differs from the empty starting ID, so any session ID it
            // carries causes a redirect to the session URI.
            if (resMsg.Header.SyncSessionID != null && _strSyncSessionID != resMsg.Header.SyncSessionID)
            {
                _strSyncSessionID = resMsg.Header.SyncSessionID;
                RedirectTo(resMsg.Header.SessionURI);
            }
            AbstractCommand[] inCmds = resMsg.Body.Commands;
            // Only the first response of a run sets the server GUID. If a GUID from an earlier run
            // exists and differs, the run stops: with the device-changed code when the server sent
            // that status, otherwise with a server-changed error.
            if (_currentState == ClientState.INIT && string.IsNullOrEmpty(_nexusServerGUID))
            {
                _nexusServerGUID = resMsg.Header.DeviceID;
                if (!string.IsNullOrEmpty(_sqlHelper.LastServerGUID))
                {
                    if (_nexusServerGUID != _sqlHelper.LastServerGUID)
                    {
                        if (Array.Exists(inCmds, p => p is StatusCommand && ((StatusCommand)p).Status == StatusCode.CLIENT_DEVICE_CHANGED))
                            throw new ProtocolException(StatusCode.CLIENT_DEVICE_CHANGED, Resources.SyncError_ClientDeviceChanged);

                        throw new ProtocolException(Resources.SyncError_ServerIsChanged);
                    }
                }
            }
            //2012_04_12 Create commands for table without LUIDs
            _sameStructure = resMsg.Header.Platform != null && resMsg.Header.Platform == "SameStru";

            // DeviceModel may list tables that need LUIDs; a Put with each table's mappings is
            // queued for the next request.
            if (!string.IsNullOrEmpty(resMsg.Header.DeviceModel))
            {
                List<Pair<string, string>> tablesNeedLuids = ParseTablesNullLUIDs(resMsg.Header.DeviceModel);

                if (tablesNeedLuids != null && tablesNeedLuids.Count > 0)
                {
                    AddCommandsTablesNeedLuids(tablesNeedLuids);
                }
            }
            resMsg = null;
            foreach (AbstractCommand c in inCmds)
            {
                if (c is StatusCommand)
                {
                    _notifier.LogMessage(string.Format("{0} {1} {2}", ((StatusCommand)c).Name, ((StatusCommand)c).CmdID, ((StatusCommand)c).Description), false);
                }
                else if (c is ResultsCommand)
                {
                    _notifier.LogMessage(string.Format("{0} {1} {2}", ((ResultsCommand)c).Name, ((ResultsCommand)c).CmdID, ((ResultsCommand)c).Meta.Name), false);
                }

                // A response whose ID matches no queued command is logged and skipped.
                AbstractCommand outCmd = m_aCmdsOut.LocateById(c.CmdID);

                if (outCmd == null)
                {
                    _notifier.LogMessage("Command '" + c.Name + "' (ID: " + c.CmdID + ") in server response, but wasn't sent on request. Deleted!", true);
                    continue;
                }

                ItemizedCommand ic = outCmd as ItemizedCommand;
                // An OK status removes the command and skips its handler, so an Alert answered
                // with OK queues nothing.
                if (c.Name.Equals("Status") && c as StatusCommand != null)
                {
                    StatusCommand ec = c as StatusCommand;
                    if (ec.Status == StatusCode.OK)
                    {
                        m_aCmdsOut.Delete(outCmd);
                        continue;
                    }
                    // Statuses of 500 and above, and invalid credentials, end the run with a
                    // ProtocolException carrying the status code.
                    if (ec.Status >= 500 || ec.Status == StatusCode.INVALID_CREDENTIALS)
                    {
                        switch (ec.Status)
                        {
                            case StatusCode.INVALID_CREDENTIALS:
                                {
                                    throw new ProtocolException((short)ec.Status, Resources.SyncError_InvalidUsernameOrPassword);
                                }
                            case StatusCode.CLIENT_DEVICE_CHANGED:
                                {
                                    throw new ProtocolException((short)ec.Status, Resources.SyncError_ClientDeviceChanged);
                                }
                            case StatusCode.INSTALL_APPLICATION_NOT_ALLOWED:
                                {
                                    throw new ProtocolException((short)ec.Status, string.Format(Resources.SyncError_InstallApplicationNotAllowed, _configNexus.ApplicationName));
                                }
                            default:
                                {
                                    throw new ProtocolException((short)ec.Status, ec.Description);
                                }
                        }
                    }
                    _notifier.LogMessage("Status CODE: " + ec.Status, false);
                }

                // A command stays queued while either its own data or the response flags more
                // data; the Get handlers then raise its Offset, so the same command asks for the
                // next chunk. For example, a Get at offset 0 that receives 100 items with more
                // data pending is sent again with offset 100.
                if (!((ic != null) && ic.HasMoreData))
                {
                    if (!((c is ItemizedCommand) && ((ItemizedCommand)c).HasMoreData))
                        m_aCmdsOut.Delete(outCmd);
                }

                // The response is cast with 'as', so a response of an unexpected type reaches the
                // handler as null.
                switch (outCmd.Name)
                {
                    case "Alert":
                        ExecuteAlertCommand(((AlertCommand)outCmd), c as StatusCommand);
                        break;

                    case "Install":
                        ExecuteInstallCommand(((InstallCommand)outCmd), c as ResultsCommand);
                        break;

                    case "Get":
                        ExecuteGetCommand(((GetCommand)outCmd), c as ResultsCommand);
                        break;

                    case "Put":
                        ExecutePutCommand(((PutCommand)outCmd), c as StatusCommand);
                        break;

                    case "Sync":
                        ExecuteSyncCommand(((SyncCommand)outCmd), c as ResultsCommand);
                        break;

                    case "Exec":
                        ExecuteExecCommand(((ExecCommand)outCmd), c as ResultsCommand);
                        break;

                    default:
                        _notifier.LogMessage("Not all incoming commands were processed in this step. Ignored!", true);
                        break;
                }
            }
        }

        /// <summary>
        /// Moves the session state machine on the status the server returned for an alert.
        /// Depending on the current state it queues an install, sync or exec command. A mandatory
        /// client update throws, and SYNC_COMPLETE ends the loop.
        /// </summary>
        private void ExecuteAlertCommand(AlertCommand c, StatusCommand s)
        {
            Log.Debug("ExecuteAlertCommand -> c.AlertCode={0} CurrentState={1} s.Status={2}", c.AlertCode.ToString(), this._currentState.ToString(), s.Status.ToString());

            // Resets the progress display to complete at each alert.
            _notifier.NotifyProgress(null, 100, 100);

            switch (s.Status)
            {
                case StatusCode.UPDATE_APPLICATION:
                    // In an Exec run an update request ends the session. Otherwise, from INIT, the
                    // client first sends its own changes and moves to UPDATE.
                    if (c.AlertCode == AlertCode.EXEC_MESSAGE)
                    {
                        _currentState = ClientState.DONE;
                        break;
                    }
                    if (_currentState == ClientState.INIT)
                    {
                        AddCommandSync(Core.SyncType.ONE_WAY_FROM_CLIENT);
                        _currentState = ClientState.UPDATE;
                    }
                    break;

                case StatusCode.INSTALL_APPLICATION:
                    if (_installExecuted)
                    {
                        break;
                    }
                    _notifier.NotifyStatus(Resources.SyncMessage_GetApplication);
                    // The database is initialized before the install command is queued, so the
                    // later structure and data writes have a database to go into.
                    _sqlHelper.InitializeDatabase();
                    AddCommandInstall();
                    _currentState = ClientState.INSTALL;
                    break;

                case StatusCode.EXEC_REQUIRED:
                    if (_currentState == ClientState.INIT)
                    {
                        _notifier.NotifyStatus(Resources.SyncMessage_SyncData);

                        AddCommandExec(Core.SyncType.ONE_WAY_FROM_CLIENT);
                        _currentState = ClientState.SYNC;
                    }
                    break;

                case StatusCode.SYNC_REQUIRED:
                    // After an install, the server data is refreshed. From INIT the client sends
                    // its changes first (a Sync or an Exec). In SYNC the server's changes are
                    // pulled.
                    if (_currentState == ClientState.INSTALL)
                    {
                        _notifier.NotifyStatus(Resources.SyncMessage_GetServerData);

                        AddCommandSync(Core.SyncType.REFRESH_FROM_SERVER);
                        _currentState = ClientState.SYNC;
                    }
                    else if ((_currentState == ClientState.INIT))
                    {
                        _notifier.NotifyStatus(Resources.SyncMessage_SyncData);

                        if (string.IsNullOrEmpty(_currentExecCmd))
                        {
                            AddCommandSync(Core.SyncType.ONE_WAY_FROM_CLIENT);
                        }
                        else
                        {
                            AddCommandExec(Core.SyncType.ONE_WAY_FROM_CLIENT);
                        }

                        _currentState = ClientState.SYNC;
                    }
                    else if (_currentState == ClientState.SYNC)
                    {
                        _notifier.NotifyStatus(Resources.SyncMessage_SyncData);

                        AddCommandSync(Core.SyncType.ONE_WAY_FROM_SERVER);
                    }
                    break;

                case StatusCode.FSYNC_REQUIRED:
                    // A file sync sends files from INIT and fetches them in SYNC, through Exec or
                    // Sync as the run type decides; the state stays as it is.
                    if (_currentState == ClientState.INIT)
                    {
                        if (_currentExecCmd != null)
                            AddCommandExec(Core.SyncType.ONE_WAY_FROM_CLIENT | Core.SyncType.FILE_SYNC);
                        else
                            AddCommandSync(Core.SyncType.ONE_WAY_FROM_CLIENT | Core.SyncType.FILE_SYNC);
                    }
                    else if (_currentState == ClientState.SYNC)
                    {
                        if (_currentExecCmd != null)
                            AddCommandExec(Core.SyncType.ONE_WAY_FROM_SERVER | Core.SyncType.FILE_SYNC);
                        else
                            AddCommandSync(Core.SyncType.ONE_WAY_FROM_SERVER | Core.SyncType.FILE_SYNC);
                    }
                    break;

                case StatusCode.RECOVER_APPLICATION:
                    // From INIT the client pushes a full refresh and goes to SYNC; a second
                    // recover alert in SYNC moves to UPDATE.
                    if (_currentState == ClientState.INIT)
                    {
                        AddCommandSync(Core.SyncType.REFRESH_FROM_CLIENT);
                        _currentState = ClientState.SYNC;
                    }
                    else if (_currentState == ClientState.SYNC)
                    {
                        _currentState = ClientState.UPDATE;
                    }
                    break;

                case StatusCode.CLIENT_SOFTWARE_UPDATE_REQUIRED_MANDATORY:
                    throw new ProtocolException((short)s.Status, Resources.SyncError_UpdateClient);

                case StatusCode.SYNC_COMPLETE:
                    _currentState = ClientState.DONE;
                    break;
            }
        }

        /// <summary>
        /// Writes chunks named Data to the package file under the receive folder. The file is
        /// created on the first chunk and stays open across rounds. The last chunk closes it and
        /// may queue the table list and command list requests. While more data is pending, the
        /// command is replaced with a new Install command that has a new ID.
        /// </summary>
        private void ExecuteInstallCommand(InstallCommand c, ResultsCommand r)
        {
            // Construct file path
            string fileName = GetReceiveFilePath(r.Meta.Name);

            // Download the file's content
            foreach (Item item in r.Items)
            {
                if (item.Meta.Name.Equals("AppName"))
                { string appName = StringUtils.ASCIIArrayToString(_codePage, item.Data.Value); }
                if (item.Meta.Name.Equals("AppVer"))
                { string appVersion = StringUtils.ASCIIArrayToString(_codePage, item.Data.Value); }
                if (item.Meta.Name.Equals("Data"))
                {
                    if (_fileNewApk == null)
                        _fileNewApk = new FileInfo(fileName).Create();

                    _fileNewApk.Write(item.Data.Value, 0, item.Data.Value.Length);
                }
            }

            // The last chunk has arrived. Structure requests are queued unless a package file was
            // written and silent database updates are on.
            if (!r.HasMoreData)
            {
                bool isDbUpdate = true;

                if (_fileNewApk != null)
                {
                    _fileNewApk.Close();
                    _fileNewApk.Dispose();

                    _fileNewApk = null;

                    if (_silentDbUpdate)
                        isDbUpdate = false;
                }

                _installExecuted = true;

                // The table list Get starts the structure download: its results queue one
                // structure Get per table.
                if (isDbUpdate)
                {
                    _notifier.NotifyStatus(Resources.SyncMessage_CreateDataStructure);
                    Meta m = new Meta();
                    m.Name = DATASET;
                    m.Type = TABLELIST;
                    m.Offset = 0;

                    m_aCmdsOut.Add(new GetCommand(++_cmdId, m, null));

                    m = new Meta();
                    m.Name = DATASET;
                    m.Type = CMDLIST;
                    m.Offset = 0;

                    m_aCmdsOut.Add(new GetCommand(++_cmdId, m, null));
                }
            }
            else
            {
                // Removing the old command and queueing a fresh Install asks for the next chunk
                // under a new command ID.
                m_aCmdsOut.Delete(c);
                AddCommandInstall();
            }
        }

        /// <summary>
        /// Handles Get results. File chunks are assembled into a download that is moved into the
        /// receive folder once complete. Table lists and table structures build the database.
        /// Record rows are written through PutData, and rows that conflict are put back to the
        /// server.
        /// </summary>
        private void ExecuteGetCommand(GetCommand c, ResultsCommand r)
        {
            if ((c.Meta.SyncMode & Core.SyncType.FILE_SYNC) == Core.SyncType.FILE_SYNC)
            {
                if (fti == null)
                    fti = FileTransferInfo.CreateForUpload();
                fti.FromItemArray(r.Items);

                if (r.HasMoreData)
                {
                    // Raising Offset by the number of items received makes the queued command ask
                    // for the next chunk.
                    c.Meta.Offset += r.Items.Length;
                }
                else
                {
                    fti.Close();
                    try
                    {
                        // The target path is checked to stay inside the receive folder; fti is
                        // cleared in finally so a failed move does not leak into the next file.
                        fti.MoveTo(GetReceiveFilePath(c.Meta.Type));
                    }
                    finally
                    {
                        fti = null;
                    }
                }
                return;
            }

            switch (c.Meta.Name)
            {
                case DATASET:
                    //struktura bazy
                    switch (r.Meta.Name)
                    {
                        // One structure Get is queued per listed table, and the counters used for
                        // progress restart at zero.
                        case TABLELIST:
                            foreach (Item item in r.Items)
                            {
                                AddCommandGetStructure(item.Data.StringValue, c.Meta.SyncMode);
                            }
                            _countTablesStructure = r.Items.Length;
                            _indexTablesStructure = 0;
                            break;

                        case CMDLIST:
                            break;

                        default:
                            // Each structure response creates one table and reports index against
                            // the table count, for example 3 of 12.
                            _notifier.NotifyProgress(string.Format(Resources.SyncMessage_CreateTable, r.Meta.Name), _indexTablesStructure, _countTablesStructure);
                            _indexTablesStructure += 1;
                            _sqlHelper.CreateTableStructure(r.Meta.Name, r.Items);
                            break;
                    }
                    break;

                case CMDTABLE:
                    break;

                default:
                    {
                        _notifier.NotifyProgress(string.Format(Resources.SyncMessage_GetItem, c.Meta.Name), _nowProgress, _totalProgress);
                        _nowProgress++;

                        if (_syncAndRefresh)
                        {
                            _sqlHelper.DeleteAllRecords(c.Meta.Name);
                        }

                        // PutData returns the rows it could not apply; they are sent back in a Put
                        // with sync mode NONE.
                        ArrayList conflictPuts = _sqlHelper.PutData(c.Meta.Name, r.Items);
                        _notifier.LogMessage(string.Format("Processed {0}: {1}/{2}", c.Meta.Name, r.Meta.Offset, r.Meta.Length), false);
                        if (conflictPuts.Count > 0)
                        {
                            Meta m = new Meta();
                            m.Name = c.Meta.Name;
                            m.SyncMode = Core.SyncType.NONE;
                            m.Offset = 0;
                            m_aCmdsOut.Add(new PutCommand(++_cmdId, m, conflictPuts, false));
                        }

                        if (r.HasMoreData)
                        {
                            c.Meta.Offset += r.Items.Length;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// On the server's non-OK status to a Put: a file that was sent is deleted locally, while a
        /// record upload advances progress and clears the table's dirty rows unless the session is
        /// in UPDATE state.
        /// </summary>
        private void ExecutePutCommand(PutCommand c, StatusCommand s)
        {
            if ((c.Meta.SyncMode & Core.SyncType.FILE_SYNC) == Core.SyncType.FILE_SYNC)
            {
                _notifier.NotifyStatus(string.Format(Resources.SyncMessage_FileUploaded, c.Meta.Type));
                // The local file is removed only after the server has answered for it.
                FileTransferInfo.Delete(c.Meta.Type);
            }
            else if (IsSyncMode(c.Meta.SyncMode, Core.SyncType.ONE_WAY_FROM_CLIENT) || IsSyncMode(c.Meta.SyncMode, Core.SyncType.REFRESH_FROM_CLIENT))
            {
                _nowProgress++;
                _notifier.NotifyProgress(string.Format(Resources.SyncMessage_PutItem, c.Meta.Name), _nowProgress, _totalProgress);

                if (_currentState != ClientState.UPDATE)
                    _sqlHelper.ResetDirty(c.Meta.Name);
            }
        }

        /// <summary>
        /// The Sync response items name tables, or file patterns in file mode. For each name it
        /// queues Puts of local data for the client directions and Gets for the server directions.
        /// Both directions can apply to one response.
        /// </summary>
        private void ExecuteSyncCommand(SyncCommand c, ResultsCommand r)
        {
            if (IsSyncMode(c.Meta.SyncMode, Fenrovo.CompactFramework.Synchronization.Core.SyncType.FILE_SYNC))
            {
                if (IsSyncMode(c.Meta.SyncMode, Core.SyncType.ONE_WAY_FROM_CLIENT) || IsSyncMode(c.Meta.SyncMode, Core.SyncType.REFRESH_FROM_CLIENT))
                {
                    _notifier.NotifyStatus(Resources.SyncMessage_PutFiles);
                    _nowProgress = 0;
                    _totalProgress = r.Items.Length;
                    foreach (Item item in r.Items)
                    {
                        // Each pattern may expand to several files; every file found is sent in
                        // its own round trip.
                        AddCommandsPutFiles(item.Data.StringValue, c.Meta.SyncMode);
                    }
                }
                if (IsSyncMode(c.Meta.SyncMode, Core.SyncType.ONE_WAY_FROM_SERVER) || IsSyncMode(c.Meta.SyncMode, Core.SyncType.REFRESH_FROM_SERVER))
                {
                    _notifier.NotifyStatus(Resources.SyncMessage_GetFiles);
                    _nowProgress = 0;
                    _totalProgress = r.Items.Length;
                    foreach (Item item in r.Items)
                    {
                        AddCommandGetFile(item.Data.StringValue, c.Meta.SyncMode);
                    }
                }
            }
            else
            {
                if (IsSyncMode(c.Meta.SyncMode, Core.SyncType.ONE_WAY_FROM_CLIENT) || IsSyncMode(c.Meta.SyncMode, Core.SyncType.REFRESH_FROM_CLIENT))
                {
                    _notifier.NotifyStatus(Resources.SyncMessage_PutClientData);
                    _totalProgress = r.Items.Length;
                    foreach (Item item in r.Items)
                    {
                        AddCommandPutRecords(item.Data.StringValue, c.Meta.SyncMode);
                    }
                }
                if (IsSyncMode(c.Meta.SyncMode, Core.SyncType.ONE_WAY_FROM_SERVER) || IsSyncMode(c.Meta.SyncMode, Core.SyncType.REFRESH_FROM_SERVER))
                {
                    _notifier.NotifyStatus(Resources.SyncMessage_GetServerData);

                    // When the helper reports a database update, tables the server flags for
                    // install are dropped and their structure is requested. These Gets are queued
                    // before the record Gets, so they get lower IDs.
                    if (_sqlHelper.IsDbUpdate)
                    {
                        foreach (Item item in r.Items)
                        {
                            if (item.Meta != null && item.Meta.Action == ReqClientAction.INSTALL)
                            {
                                //Delete t
                                _sqlHelper.DeleteTable(item.Data.StringValue);

                                //Update t
                                AddCommandGetStructure(item.Data.StringValue, c.Meta.SyncMode);
                            }
                        }
                    }

                    _nowProgress = 0;
                    _totalProgress = r.Items.Length;
                    foreach (Item item in r.Items)
                    {
                        AddCommandGetRecords(item.Data.StringValue, c.Meta.SyncMode);
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as ExecuteSyncCommand for the results of an Exec command, except that the
        /// record upload branch also resets _nowProgress.
        /// </summary>
        private void ExecuteExecCommand(ExecCommand c, ResultsCommand r)
        {
            if (IsSyncMode(c.Meta.SyncMode, Fenrovo.CompactFramework.Synchronization.Core.SyncType.FILE_SYNC))
            {
                if (IsSyncMode(c.Meta.SyncMode, Core.SyncType.ONE_WAY_FROM_CLIENT) || IsSyncMode(c.Meta.SyncMode, Core.SyncType.REFRESH_FROM_CLIENT))
                {
                    _notifier.NotifyStatus(Resources.SyncMessage_PutFiles);
                    _nowProgress = 0;
                    _totalProgress = r.Items.Length;
                    foreach (Item item in r.Items)
                    {
                        AddCommandsPutFiles(item.Data.StringValue, c.Meta.SyncMode);
                    }
                }
                if (IsSyncMode(c.Meta.SyncMode, Core.SyncType.ONE_WAY_FROM_SERVER) || IsSyncMode(c.Meta.SyncMode, Core.SyncType.REFRESH_FROM_SERVER))
                {
                    _notifier.NotifyStatus(Resources.SyncMessage_GetFiles);
                    _nowProgress = 0;
                    _totalProgress = r.Items.Length;
                    foreach (Item item in r.Items)
                    {
                        AddCommandGetFile(item.Data.StringValue, c.Meta.SyncMode);
                    }
                }
            }
            else
            {
                if (IsSyncMode(c.Meta.SyncMode, Core.SyncType.ONE_WAY_FROM_CLIENT) || IsSyncMode(c.Meta.SyncMode, Core.SyncType.REFRESH_FROM_CLIENT))
                {
                    _notifier.NotifyStatus(Resources.SyncMessage_PutClientData);
                    _nowProgress = 0;
                    _totalProgress = r.Items.Length;
                    foreach (Item item in r.Items)
                    {
                        AddCommandPutRecords(item.Data.StringValue, c.Meta.SyncMode);
                    }
                }
                if (IsSyncMode(c.Meta.SyncMode, Core.SyncType.ONE_WAY_FROM_SERVER) || IsSyncMode(c.Meta.SyncMode, Core.SyncType.REFRESH_FROM_SERVER))
                {
                    _notifier.NotifyStatus(Resources.SyncMessage_GetServerData);

                    if (_sqlHelper.IsDbUpdate)
                    {
                        foreach (Item item in r.Items)
                        {
                            if (item.Meta != null && item.Meta.Action == ReqClientAction.INSTALL)
                            {
                                //Delete t
                                _sqlHelper.DeleteTable(item.Data.StringValue);

                                //Update t
                                AddCommandGetStructure(item.Data.StringValue, c.Meta.SyncMode);
                            }
                        }
                    }

                    _nowProgress = 0;
                    _totalProgress = r.Items.Length;
                    foreach (Item item in r.Items)
                    {
                        AddCommandGetRecords(item.Data.StringValue, c.Meta.SyncMode);
                    }
                }
            }
        }

        /// <summary>
        /// Queues a Put for the rows GetData returns for the table; a table with no pending rows
        /// adds no command.
        /// </summary>
        private void AddCommandPutRecords(string tableName, SyncType syncMode)
        {
            ArrayList pendingRecords = _sqlHelper.GetData(tableName, true);
            _notifier.LogMessage(string.Format("{0}: {1} records for update", tableName, pendingRecords.Count), false);
            if (pendingRecords.Count > 0)
            {
                Meta m = new Meta();
                m.Name = tableName;
                m.SyncMode = syncMode;
                m.Offset = 0;
                m_aCmdsOut.Add(new PutCommand(++_cmdId, m, pendingRecords, false));
            }
        }

        private void AddCommandsPutFiles(string filesPattern, Core.SyncType syncMode)
        {
            if (filesPattern.IndexOf('*') == -1)
            {
                string file = Path.GetFullPath(filesPattern);

                if (File.Exists(file))
                    AddCommandPutFile(file, syncMode);
            }
            else
            {
                string folder = Path.GetDirectoryName(filesPattern);

                if (Directory.Exists(folder))
                {
                    string[] files = null;

                    try
                    {
                        files = Directory.GetFiles(folder, Path.GetFileName(filesPattern));
                    }
                    catch
                    {
                        // A failing search is logged and sends nothing.
                        _notifier.LogMessage("Unable to search files pattern: '" + filesPattern + "' in folder '" + folder + "'", true);
                    }

                    if (files != null)
                        foreach (string file in files)
                        {
                            AddCommandPutFile(file, syncMode);
                            // Each matched file triggers an immediate round trip, so its Put and
                            // anything else queued goes out before the next file is read.
                            SendCommands();
                        }
                }
            }
        }

        /// <summary>
        /// Reads the whole file into items and queues one Put that carries the path in Meta.Type. A
        /// file that can't be opened is logged and skipped. An empty file is deleted and not sent.
        /// </summary>
        private void AddCommandPutFile(string filePath, SyncType syncMode)
        {
            ArrayList itemsArray = null;
            // The post-increment reports the count before this file, for example 0 of 5 for the
            // first file.
            _notifier.NotifyProgress(string.Format(Resources.SyncMessage_PreparePutFile, Path.GetFileName(filePath)), _nowProgress++, _totalProgress);

            try
            {
                FileTransferInfo fti = FileTransferInfo.CreateForDownload(filePath);
                itemsArray = fti.ToItemArray();
                fti.Close();
            }
            catch (Exception ex)
            {
                _notifier.LogMessage("Unable to open " + filePath + " skipping for send - Error:" + ex.Message, true);
                return;
            }

            Meta m = new Meta();
            m.Name = FILETABLE;
            m.SyncMode = syncMode;
            m.Type = filePath;

            if (itemsArray.Count > 0)
            {
                m.Offset = 0;
                m_aCmdsOut.Add(new PutCommand(++_cmdId, m, itemsArray, false));
            }
            else
            {
                _notifier.LogMessage("Empty file " + filePath + " skipping  for send ", true);
                FileHelper.SafeDelete(filePath);
            }
        }

        /// <summary>
        /// Requests the application package by the configured application name, starting at offset
        /// 0.
        /// </summary>
        private void AddCommandInstall()
        {
            Meta m = new Meta();
            m.Name = _configNexus.ApplicationName;
            m.Offset = 0;

            m_aCmdsOut.Add(new InstallCommand(++_cmdId, m));
        }

        /// <summary>
        /// Sync carries the helper's last and next anchors, so the server can tell which changes to
        /// exchange.
        /// </summary>
        private void AddCommandSync(SyncType syncMode)
        {
            Meta m = new Meta();
            m.Last = _sqlHelper.LastSync;
            m.Next = _sqlHelper.NextSync;
            m.SyncMode = syncMode;

            m_aCmdsOut.Add(new SyncCommand(++_cmdId, m));
        }

        /// <summary>
        /// Exec carries the same anchors plus the operation name. Each parameter becomes an item
        /// whose name is the key and whose data is the value; with no parameters the item list is
        /// empty.
        /// </summary>
        private void AddCommandExec(SyncType syncMode)
        {
            Meta m = new Meta();
            m.Last = _sqlHelper.LastSync;
            m.Next = _sqlHelper.NextSync;
            m.SyncMode = syncMode;
            m.Name = _currentExecCmd;

            ArrayList itemData;
            if (_currentExecParams != null)
            {
                itemData = new ArrayList(_currentExecParams.Keys.Count);
                foreach (string key in _currentExecParams.Keys)
                {
                    Meta metaI = new Meta();
                    metaI.Name = key;

                    Data dataI = new Data(_currentExecParams[key]);

                    itemData.Add(new Item(metaI, dataI));
                }
            }
            else
            {
                itemData = new ArrayList();
            }

            m_aCmdsOut.Add(new ExecCommand(++_cmdId, m, itemData));
        }

        /// <summary>
        /// Requests one file by path; the results are assembled in ExecuteGetCommand.
        /// </summary>
        private void AddCommandGetFile(string fileName, SyncType syncMode)
        {
            Meta m = new Meta();
            m.Name = FILETABLE;
            m.Type = fileName;
            m.SyncMode = syncMode;
            m.Offset = 0;
            m_aCmdsOut.Add(new GetCommand(++_cmdId, m, null));
        }

        /// <summary>
        /// Requests the records of one table starting at offset 0; ExecuteGetCommand raises the
        /// offset for more chunks.
        /// </summary>
        private void AddCommandGetRecords(string tableName, SyncType syncMode)
        {
            Meta m = new Meta();
            m.Name = tableName;
            m.SyncMode = syncMode;
            m.Offset = 0;
            m_aCmdsOut.Add(new GetCommand(++_cmdId, m, null));
        }

        /// <summary>
        /// Requests one table's structure through DATASET with the table name in Type.
        /// </summary>
        private void AddCommandGetStructure(string tableName, SyncType syncMode)
        {
            Meta m = new Meta();
            m.Name = DATASET;
            m.Type = tableName;
            m.Offset = 0;
            m_aCmdsOut.Add(new GetCommand(++_cmdId, m, null));
        }

        /// <summary>
        /// Resolves a server-supplied name under ReceiveFilesFolder, or the current folder when
        /// none is set. A result outside that folder throws. For base "/data/in", the name "../x"
        /// gives "/data/x", which fails the "/data/in/" prefix. The trailing separator also stops
        /// "/data/inbox" from matching.
        /// </summary>
        private string GetReceiveFilePath(string name)
        {
            string folder = _configNexus.ReceiveFilesFolder;
            string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            string path = Path.GetFullPath(Path.Combine(baseFolder, name));
            string prefix = baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseFolder : baseFolder + Path.DirectorySeparatorChar;

            if (!path.StartsWith(prefix, StringComparison.Ordinal))
                throw new ProtocolException("Invalid file name: " + name);

            return path;
        }

        /// <summary>
        /// True when all bits of flag are set in mode, for example mode
        /// ONE_WAY_FROM_CLIENT|FILE_SYNC with flag FILE_SYNC.
        /// </summary>
        private static bool IsSyncMode(SyncType mode, SyncType flag)
        {
            return (flag == (mode & flag));
        }

        /// <summary>
        /// Builds a request: guest credentials when no user name is configured, a new message
        /// number, and a platform string made of the device platform plus suffixes, for example the
        /// platform followed by "\SameStru\SilentDbUpdate". The body is marked final once the state
        /// is DONE.
        /// </summary>
        private Message CreateClientMessage(AbstractCommand[] theCommands)
        {
            Credential clientCredential = null;

            clientCredential =
                string.IsNullOrEmpty(_configNexus.UserName)
                ? Credential.getGuestCredential(
                    new BasicAuthentication(_codePage))
                : new Credential(
                    new BasicAuthentication(_codePage),
                    new User(_configNexus.UserName,
                             _configNexus.Password));
            msgId++;

            return new Message(new SyncHeader(CurrentVersion,
                              _strSyncSessionID,
                              msgId,
                              _configNexus.ApplicationName,
                              _configNexus.ApplicationVersion,
                              null,
                              2048000,
                              clientCredential,
                              Device.Current.Platform.ToString() + (_sameStructure ? "\\SameStru" : string.Empty) + (_sameApplication ? "\\SameApp" : string.Empty) + (_silentDbUpdate ? "\\SilentDbUpdate" : string.Empty) + (_syncAndRefresh ? "\\SyncAndRefresh" : string.Empty), // _platform
                              "1.0.0.00000",
                              Device.Current.Id,
                              Device.Current.Model,
                              Device.Current.SerialNumber),
                          new SyncBody(theCommands, _currentState == ClientState.DONE));
        }

        /// <summary>
        /// Sends a message and returns the reply. A new codec is installed after each request, and
        /// any code other than 200 clears the cookie and throws a ProtocolException, which RunSync
        /// passes on.
        /// </summary>
        private Message SendMessage(Message msg)
        {
            int code = 0;

            // Request message from server
            Message retMsg = _oTransport.DoRequest(packager, msg, m_strContentType, _configNexus.UseCompresion, m_bUseEncryption, _configNexus.UserName, ref _cookie, out code);

            InitPackager();
            if (code != 200)
            {
                _cookie = string.Empty;
                throw new ProtocolException("HTTP Code: " + code);
            }

            return retMsg;
        }

        /// <summary>
        /// A relative SessionURI is resolved against the configured SyncUrl, not the current
        /// session address; an absolute one replaces it.
        /// </summary>
        private void RedirectTo(string SessionURI)
        {
            Uri uri = new Uri(new Uri(_configNexus.SyncUrl), SessionURI);
            _oTransport = new HTTPTransport(uri.ToString(), m_retriesNo, m_retryInterval);
        }

        /// <summary>
        /// Parses the text after "TablesNullLUIDs" up to the next ']' into table and filter pairs.
        /// For example "TablesNullLUIDs=Orders(Closed),Items(A|B)]" gives (Orders, "Closed") and
        /// (Items, null), because a filter that contains '|' is dropped. It returns null when the
        /// key is missing or nothing follows it.
        /// </summary>
        private List<Pair<string, string>> ParseTablesNullLUIDs(string info)
        {
            int i = info.IndexOf("TablesNullLUIDs");
            if (i >= 0)
            {
                i += "TablesNullLUIDs".Length;
                int i2 = info.IndexOf("]", i);
                string value = i2 >= 0 ? info.Substring(i, i2 - i) : info.Substring(i);
                // Every '=' is removed from the value, not only the one after the key.
                value = value.Replace("=", string.Empty);
                if (string.IsNullOrEmpty(value))
                    return null;

                List<Pair<string, string>> res = new List<Pair<string, string>>();

                string[] tablesAndFilters = value.Split(new char[] { ',' }, StringSplitOptions.None);

                foreach (string tableAndFilters in tablesAndFilters)
                {
                    string tb = tableAndFilters;
                    string flt = null;

                    int n = tableAndFilters.IndexOf('(');
                    if (n >= 0)
                    {
                        tb = tableAndFilters.Substring(0, n).Trim();
                        n++;
                        int m = tableAndFilters.IndexOf(')', n);
                        // A missing ')' makes the filter run to the end of the entry.
                        if (m < 0)
                            m = tableAndFilters.Length;
                        if (tableAndFilters.IndexOf('|', n, m - n) < 0)
                            flt = tableAndFilters.Substring(n, m - n);
                    }

                    res.Add(new Pair<string, string>(tb, flt));
                }
                return res;
            }

            return null;
        }

        /// <summary>
        /// For each table, the mappings selected by its filter are sent as a Put with sync mode
        /// NONE; tables with no mappings add nothing.
        /// </summary>
        private void AddCommandsTablesNeedLuids(List<Pair<string, string>> tablesNeedLuids)
        {
            foreach (Pair<string, string> tableNeedLuids in tablesNeedLuids)
            {
                ArrayList itemArray = _sqlHelper.GetMappings(tableNeedLuids.First, tableNeedLuids.Second);
                _notifier.LogMessage(string.Format("Get Mappings {0} => {1} rows", tableNeedLuids, itemArray.Count), false);

                if (itemArray.Count > 0)
                {
                    Meta m = new Meta();
                    m.SyncMode = Core.SyncType.NONE;
                    m.Name = tableNeedLuids.First;
                    m.Offset = 0;
                    m_aCmdsOut.Add(new PutCommand(++_cmdId, m, itemArray, false));
                }
            }
        }
        #region INexusService Members

        /// <summary>
        /// Runs a plain sync, or a named operation when syncOperation is not empty. The operation
        /// fields are cleared after a normal return; when RunSync throws, they keep their values
        /// until the next call.
        /// </summary>
        public bool SynchronizeData(NexusConfiguration configuration, INexusNotifier notifier, string syncOperation)
        {
            _currentExecCmd = null;
            if (!string.IsNullOrEmpty(syncOperation))
            {
                _currentExecCmd = syncOperation;
            }
            _currentExecParams = null;

            _configNexus = configuration;
            _notifier = notifier;

            bool isOk = RunSync();

            _currentExecCmd = null;
            _currentExecParams = null;

            return isOk;
        }

        /// <summary>
        /// Runs the "SendDb" operation with the database location as its single "Database"
        /// parameter, then clears the operation fields after a normal return.
        /// </summary>
        public bool SendDatabase(NexusConfiguration configuration, INexusNotifier notifier, bool isBackup)
        {
            _currentExecCmd = "SendDb";
            _currentExecParams = new NameValueCollection();
            _currentExecParams.Add("Database", configuration.DatabaseLocation);

            _configNexus = configuration;
            _notifier = notifier;

            bool isOk = RunSync();

            _currentExecCmd = null;
            _currentExecParams = null;

            return isOk;
        }

        #endregion
    }
}
