// Stand-in for the sync server (stubs/SyncServer): one device's sync session and the answers to
// its commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync;

namespace SyncServer
{
    /// <summary>
    /// What the server asks the device to do next, one step for each Alert the device sends when
    /// it has nothing else to send.
    /// </summary>
    public enum SyncStep
    {
        /// <summary>301: the device creates its database and fetches the table structures.</summary>
        Install,
        /// <summary>303 after the install: the device fetches every row.</summary>
        RefreshFromServer,
        /// <summary>303 (304 for an exec command): the device sends its changed rows.</summary>
        ClientData,
        /// <summary>303: the device fetches the rows changed on the server.</summary>
        ServerData,
        /// <summary>305: the device fetches the files it does not have yet (skipped when none).</summary>
        ServerFiles,
        /// <summary>305: the device uploads the files the exec command names.</summary>
        ClientFiles
    }

    /// <summary>
    /// One sync session: the device, its plan of steps, and the row lists being paged out to it.
    /// A main sync of a new database is install, all rows, new files; of an existing database it
    /// is the device's changes, the server's changes, new files. An exec command named Send...
    /// (SendDb, SendPictures, SendErrorLog) uploads files; any other exec command exchanges
    /// changed rows. The last Alert is answered 300 (sync complete).
    /// </summary>
    public class SyncSession
    {
        public const string FILETABLE = "__Nexus_FILE";
        public const string DATASET = "__Nexus_DS";
        public const string CMDTABLE = "__Nexus_CMD";
        public const string TABLELIST = "__Nexus_Tables";
        public const string CMDLIST = "__Nexus_Commands";

        /// <summary>Bytes of a file in one item, as the device splits the files it sends.</summary>
        public const int FileChunkSize = 20 * 1024;

        /// <summary>About how many bytes of rows and file chunks one answer carries.</summary>
        public const int ResponseBudget = 1024 * 1024;

        private class Change
        {
            public long Guid;
            public long? Luid;
            public ReqClientAction Action;
            public byte[] Data;
            public string Hash;
        }

        private readonly SyncStore _store;
        private readonly RecordCodec _codec;
        private readonly Queue<SyncStep> _steps = new Queue<SyncStep>();
        private readonly Dictionary<string, List<Change>> _pending = new Dictionary<string, List<Change>>();
        private readonly Dictionary<string, string> _sentHashes = new Dictionary<string, string>();
        private readonly List<string> _execParams = new List<string>();
        private bool _planned;

        public SyncSession(SyncStore store, string id, string deviceId, string userName, string appName, string execCommand, bool newDatabase, int codePage)
        {
            _store = store;
            _codec = new RecordCodec(codePage);
            Id = id;
            DeviceId = deviceId ?? string.Empty;
            UserName = userName;
            AppName = appName;
            ExecCommand = execCommand;
            NewDatabase = newDatabase;
            LastUsed = DateTime.UtcNow;
        }

        public string Id { get; private set; }

        public string DeviceId { get; private set; }

        public string UserName { get; private set; }

        public string AppName { get; private set; }

        /// <summary>The exec command the device runs instead of a main sync, or null.</summary>
        public string ExecCommand { get; private set; }

        /// <summary>The device has no database yet.</summary>
        public bool NewDatabase { get; private set; }

        public DateTime LastUsed { get; set; }

        /// <summary>True once the last Alert was answered 300.</summary>
        public bool Done { get; private set; }

        public Action<string> Log { get; set; }

        private bool IsFileUpload
        {
            get { return ExecCommand != null && ExecCommand.StartsWith("Send", StringComparison.Ordinal); }
        }

        private void Plan()
        {
            _planned = true;
            if (NewDatabase)
            {
                _store.ClearDevice(DeviceId);
                _steps.Enqueue(SyncStep.Install);
                _steps.Enqueue(SyncStep.RefreshFromServer);
                _steps.Enqueue(SyncStep.ServerFiles);
            }
            else if (IsFileUpload)
            {
                _steps.Enqueue(SyncStep.ClientFiles);
            }
            else
            {
                _steps.Enqueue(SyncStep.ClientData);
                _steps.Enqueue(SyncStep.ServerData);
                if (ExecCommand == null)
                    _steps.Enqueue(SyncStep.ServerFiles);
            }
        }

        /// <summary>
        /// Answers the commands of one message in order. A command left unanswered (a second file,
        /// or rows past the size of one answer) is sent again by the device with its next message.
        /// </summary>
        public List<AbstractCommand> Handle(AbstractCommand[] commands)
        {
            LastUsed = DateTime.UtcNow;
            List<AbstractCommand> answers = new List<AbstractCommand>();
            int budget = ResponseBudget;
            bool pagedOne = false;

            // Chunks of only one file go in an answer, since the device writes them to one file
            // at a time; the file already started comes first.
            GetCommand fileGet = commands.OfType<GetCommand>()
                .Where(g => g.Meta != null && g.Meta.Name == FILETABLE)
                .OrderByDescending(g => g.Meta.Offset)
                .FirstOrDefault();

            foreach (AbstractCommand command in commands)
            {
                try
                {
                    AbstractCommand answer = null;
                    if (command is AlertCommand)
                    {
                        answer = AnswerAlert((AlertCommand)command);
                    }
                    else if (command is InstallCommand)
                    {
                        answer = AnswerInstall((InstallCommand)command);
                    }
                    else if (command is SyncCommand)
                    {
                        SyncCommand sync = (SyncCommand)command;
                        answer = AnswerList(sync.CmdID, sync.Meta);
                    }
                    else if (command is ExecCommand)
                    {
                        ExecCommand exec = (ExecCommand)command;
                        if (exec.Items != null)
                        {
                            foreach (Item item in exec.Items)
                            {
                                if (item.Data != null)
                                    _execParams.Add(item.Data.StringValue);
                            }
                        }
                        answer = AnswerList(exec.CmdID, exec.Meta);
                    }
                    else if (command is GetCommand)
                    {
                        GetCommand get = (GetCommand)command;
                        if (get.Meta != null && get.Meta.Name == FILETABLE)
                        {
                            if (ReferenceEquals(get, fileGet) && (!pagedOne || budget > 0))
                            {
                                answer = AnswerFile(get, ref budget);
                                pagedOne = true;
                            }
                        }
                        else if (get.Meta != null && (get.Meta.Name == DATASET || get.Meta.Name == CMDTABLE))
                        {
                            answer = AnswerDataset(get);
                        }
                        else if (!pagedOne || budget > 0)
                        {
                            answer = AnswerRecords(get, ref budget);
                            pagedOne = true;
                        }
                    }
                    else if (command is PutCommand)
                    {
                        answer = AnswerPut((PutCommand)command);
                    }
                    else
                    {
                        answer = new StatusCommand(command.CmdID, StatusCode.COMMAND_NOT_ALLOWED, command.Name + " is not a request");
                    }
                    if (answer != null)
                        answers.Add(answer);
                }
                catch (Exception e)
                {
                    Write("{0} {1} failed: {2}", command.Name, command.CmdID, e.Message);
                    answers.Add(new StatusCommand(command.CmdID, StatusCode.COMMAND_FAILED, e.Message));
                }
            }
            return answers;
        }

        private void Write(string format, params object[] args)
        {
            if (Log != null)
                Log(string.Format("[{0}] ", Id.Substring(0, 8)) + string.Format(format, args));
        }

        private StatusCommand AnswerAlert(AlertCommand alert)
        {
            if (!_planned)
                Plan();
            while (_steps.Count > 0)
            {
                SyncStep step = _steps.Dequeue();
                short code;
                switch (step)
                {
                    case SyncStep.Install:
                        code = StatusCode.INSTALL_APPLICATION;
                        break;
                    case SyncStep.ClientData:
                        code = ExecCommand != null ? StatusCode.EXEC_REQUIRED : StatusCode.SYNC_REQUIRED;
                        break;
                    case SyncStep.ServerFiles:
                        if (FilesToSend().Count == 0)
                            continue;
                        code = StatusCode.FSYNC_REQUIRED;
                        break;
                    case SyncStep.ClientFiles:
                        code = StatusCode.FSYNC_REQUIRED;
                        break;
                    case SyncStep.ServerData:
                        // All the device sent is in: its rows follow the IDs given to those it made.
                        using (var tran = _store.BeginTransaction())
                        {
                            _store.FollowServerIds(DeviceId);
                            tran.Commit();
                        }
                        code = StatusCode.SYNC_REQUIRED;
                        break;
                    default:
                        code = StatusCode.SYNC_REQUIRED;
                        break;
                }
                Write("Alert {0} -> {1} ({2})", (int)alert.AlertCode, code, step);
                return new StatusCommand(alert.CmdID, code, step.ToString());
            }
            Done = true;
            Write("Alert {0} -> {1} (done)", (int)alert.AlertCode, StatusCode.SYNC_COMPLETE);
            return new StatusCommand(alert.CmdID, StatusCode.SYNC_COMPLETE, "Synchronization complete");
        }

        /// <summary>
        /// No application package is sent: the device keeps its application and builds its
        /// database from the table structures.
        /// </summary>
        private ResultsCommand AnswerInstall(InstallCommand install)
        {
            string appName = string.IsNullOrEmpty(AppName) ? "application" : AppName;
            Meta meta = new Meta();
            meta.Name = string.Concat(appName.Split(Path.GetInvalidFileNameChars())) + ".pkg";
            ArrayList items = new ArrayList();
            items.Add(new Item(new Meta { Name = "AppName" }, new Data(appName)));
            items.Add(new Item(new Meta { Name = "AppVer" }, new Data("1.0")));
            Write("Install -> {0}", meta.Name);
            return new ResultsCommand(install.CmdID, meta, items, false);
        }

        /// <summary>
        /// The answer to a Sync or Exec: the tables (or, with FILE_SYNC, the files) the device is
        /// to send or fetch.
        /// </summary>
        private ResultsCommand AnswerList(short cmdId, Meta meta)
        {
            SyncType mode = meta == null ? SyncType.NONE : meta.SyncMode;
            List<string> names = new List<string>();
            if ((mode & SyncType.FILE_SYNC) == SyncType.FILE_SYNC)
            {
                if ((mode & (SyncType.ONE_WAY_FROM_CLIENT | SyncType.REFRESH_FROM_CLIENT)) != 0)
                {
                    names.AddRange(_execParams);
                    names.AddRange(_store.GetExecFilePatterns(ExecCommand ?? string.Empty));
                }
                if ((mode & (SyncType.ONE_WAY_FROM_SERVER | SyncType.REFRESH_FROM_SERVER)) != 0)
                    names.AddRange(FilesToSend());
            }
            else
            {
                names.AddRange(_store.GetTables());
            }
            ArrayList items = new ArrayList();
            foreach (string name in names.Distinct())
                items.Add(new Item(new Meta(), new Data(name)));
            Write("{0} {1} -> {2} names", meta != null && meta.Name != null ? "Exec " + meta.Name : "Sync", mode, items.Count);
            // The device logs the name of every Results' Meta, so one is always sent.
            return new ResultsCommand(cmdId, new Meta { SyncMode = mode }, items, false);
        }

        private List<string> FilesToSend()
        {
            List<string> files = new List<string>();
            if (!Directory.Exists(_store.FilesFolder))
                return files;
            foreach (string path in Directory.GetFiles(_store.FilesFolder).OrderBy(p => p, StringComparer.Ordinal))
            {
                string name = Path.GetFileName(path);
                if (_store.GetSentFileHash(DeviceId, name) != SyncStore.Hash(File.ReadAllBytes(path)))
                    files.Add(name);
            }
            return files;
        }

        private AbstractCommand AnswerDataset(GetCommand get)
        {
            string type = get.Meta.Type;
            ArrayList items = new ArrayList();
            Meta meta = new Meta();
            if (get.Meta.Name == CMDTABLE)
            {
                meta.Name = CMDTABLE;
            }
            else if (type == TABLELIST)
            {
                meta.Name = TABLELIST;
                foreach (string table in _store.GetTables())
                    items.Add(new Item(new Meta(), new Data(table)));
            }
            else if (type == CMDLIST)
            {
                meta.Name = CMDLIST;
            }
            else
            {
                if (!_store.IsServed(type))
                    return new StatusCommand(get.CmdID, StatusCode.COMMAND_FAILED, "Unknown table " + type);
                meta.Name = type;
                foreach (ColumnInfo column in _store.GetColumns(type))
                {
                    Meta columnMeta = new Meta();
                    columnMeta.Type = column.WireType;
                    if (column.WireType == "String" || column.WireType == "Decimal")
                        columnMeta.Length = column.Length;
                    if (column.WireType == "Decimal")
                        columnMeta.GUID = column.Scale;
                    // LUID 0 makes the device's column NOT NULL.
                    columnMeta.LUID = column.NotNull ? 0 : 1;
                    if (column.IsKey)
                        columnMeta.SyncMode = SyncType.SERVER;
                    items.Add(new Item(columnMeta, new Data(column.Name)));
                }
            }
            Write("Get {0} {1} -> {2} items", get.Meta.Name, type, items.Count);
            return new ResultsCommand(get.CmdID, meta, items, false);
        }

        private ResultsCommand AnswerFile(GetCommand get, ref int budget)
        {
            string name = Path.GetFileName(get.Meta.Type ?? string.Empty);
            string path = Path.Combine(_store.FilesFolder, name);
            if (name.Length == 0 || !File.Exists(path))
                throw new FileNotFoundException("No file " + get.Meta.Type + " on the server");
            byte[] content = File.ReadAllBytes(path);
            int total = (content.Length + FileChunkSize - 1) / FileChunkSize;
            int offset = Math.Max(0, get.Meta.Offset);
            ArrayList items = new ArrayList();
            int index = offset;
            while (index < total && (items.Count == 0 || budget > 0))
            {
                int start = index * FileChunkSize;
                byte[] chunk = new byte[Math.Min(FileChunkSize, content.Length - start)];
                Array.Copy(content, start, chunk, 0, chunk.Length);
                items.Add(new Item(new Meta { Name = "Data" }, new Data(chunk)));
                budget -= chunk.Length;
                index++;
            }
            bool more = index < total;
            if (!more)
                _store.SetSentFileHash(DeviceId, name, SyncStore.Hash(content));
            Meta meta = new Meta { Name = FILETABLE, Type = get.Meta.Type, Offset = offset, Length = total };
            Write("Get file {0} -> chunks {1}-{2} of {3}", name, offset, index, total);
            return new ResultsCommand(get.CmdID, meta, items, more);
        }

        private ResultsCommand AnswerRecords(GetCommand get, ref int budget)
        {
            string table = get.Meta.Name;
            if (!_store.IsServed(table))
                throw new InvalidOperationException("Unknown table " + table);
            bool refresh = (get.Meta.SyncMode & SyncType.REFRESH_FROM_SERVER) == SyncType.REFRESH_FROM_SERVER;
            int offset = Math.Max(0, get.Meta.Offset);
            string key = table + "|" + refresh;
            List<Change> changes;
            if (offset == 0 || !_pending.TryGetValue(key, out changes))
            {
                changes = BuildChanges(table, refresh);
                _pending[key] = changes;
            }

            ArrayList items = new ArrayList();
            int index = offset;
            while (index < changes.Count && (items.Count == 0 || budget > 0))
            {
                Change change = changes[index++];
                Meta meta = new Meta();
                meta.GUID = (int)change.Guid;
                meta.Action = change.Action;
                if (change.Luid.HasValue)
                    meta.LUID = (int)change.Luid.Value;
                items.Add(new Item(meta, change.Data == null ? null : new Data(change.Data)));
                budget -= change.Data == null ? 16 : change.Data.Length + 16;

                // Rows inserted on the device are linked when it sends back its row ids; an
                // update or a delete needs no answer.
                if (change.Action == ReqClientAction.INSERT)
                    _sentHashes[table + "|" + change.Guid] = change.Hash;
                else if (change.Action == ReqClientAction.UPDATE)
                    _store.SetMapping(DeviceId, table, change.Guid, change.Luid.Value, change.Hash);
                else if (change.Action == ReqClientAction.DELETE)
                    _store.DeleteMapping(DeviceId, table, change.Guid);
            }
            bool more = index < changes.Count;
            if (!more)
                _pending.Remove(key);
            Meta resultMeta = new Meta { Name = table, Offset = offset, Length = changes.Count };
            Write("Get {0} ({1}) -> rows {2}-{3} of {4}", table, refresh ? "all" : "changes", offset, index, changes.Count);
            return new ResultsCommand(get.CmdID, resultMeta, items, more);
        }

        /// <summary>
        /// All rows as inserts for a refresh; otherwise the rows the device lacks (insert), the
        /// rows changed since they were last sent to it (update) and the rows gone from the server
        /// (delete).
        /// </summary>
        private List<Change> BuildChanges(string table, bool refresh)
        {
            List<ColumnInfo> columns = _store.GetColumns(table);
            List<Change> changes = new List<Change>();
            Dictionary<long, KeyValuePair<long, string>> map;
            if (refresh)
            {
                _store.ClearMappings(DeviceId, table);
                map = new Dictionary<long, KeyValuePair<long, string>>();
            }
            else
            {
                map = _store.GetMappings(DeviceId, table);
            }
            foreach (KeyValuePair<long, object[]> row in _store.ReadRows(table))
            {
                byte[] data = _codec.Encode(columns, row.Value);
                string hash = SyncStore.Hash(data);
                KeyValuePair<long, string> link;
                if (!map.TryGetValue(row.Key, out link))
                {
                    changes.Add(new Change { Guid = row.Key, Action = ReqClientAction.INSERT, Data = data, Hash = hash });
                }
                else
                {
                    map.Remove(row.Key);
                    if (link.Value != hash)
                        changes.Add(new Change { Guid = row.Key, Luid = link.Key, Action = ReqClientAction.UPDATE, Data = data, Hash = hash });
                }
            }
            foreach (KeyValuePair<long, KeyValuePair<long, string>> gone in map)
                changes.Add(new Change { Guid = gone.Key, Luid = gone.Value.Key, Action = ReqClientAction.DELETE });
            return changes;
        }

        private StatusCommand AnswerPut(PutCommand put)
        {
            Meta meta = put.Meta;
            if (meta == null || string.IsNullOrEmpty(meta.Name))
                return new StatusCommand(put.CmdID, StatusCode.BAD_REQUEST, "Put without a name");

            if (meta.Name == FILETABLE)
            {
                string folder = Path.Combine(_store.ReceivedFolder, string.Concat(DeviceId.Split(Path.GetInvalidFileNameChars())));
                Directory.CreateDirectory(folder);
                string name = Path.GetFileName((meta.Type ?? "file").Replace('\\', '/'));
                string path = Path.Combine(folder, name.Length == 0 ? "file" : name);
                using (FileStream file = File.Create(path))
                {
                    foreach (Item item in put.Items)
                    {
                        if (item.Data != null)
                        {
                            byte[] chunk = item.Data.Value;
                            file.Write(chunk, 0, chunk.Length);
                        }
                    }
                }
                Write("Put file {0} -> {1}", meta.Type, path);
                return new StatusCommand(put.CmdID, StatusCode.ITEM_ADDED, "File received");
            }

            string table = meta.Name;
            if (!_store.IsServed(table))
                return new StatusCommand(put.CmdID, StatusCode.COMMAND_FAILED, "Unknown table " + table);
            List<ColumnInfo> columns = _store.GetColumns(table);

            if (meta.SyncMode == SyncType.NONE)
            {
                // The device's row ids for rows it inserted.
                using (var tran = _store.BeginTransaction())
                {
                    foreach (Item item in put.Items)
                    {
                        long guid = item.Meta.GUID;
                        string hash;
                        if (!_sentHashes.TryGetValue(table + "|" + guid, out hash))
                        {
                            object[] row = _store.ReadRow(table, guid);
                            hash = row == null ? null : SyncStore.Hash(_codec.Encode(columns, row));
                        }
                        _store.SetMapping(DeviceId, table, guid, item.Meta.LUID, hash);
                    }
                    tran.Commit();
                }
                Write("Put {0} ids -> {1} linked", table, put.Items.Length);
                return new StatusCommand(put.CmdID, StatusCode.OK, "Mappings stored");
            }

            using (var tran = _store.BeginTransaction())
            {
                foreach (Item item in put.Items)
                {
                    object[] values = _codec.Decode(columns, item.Data.Value);
                    long luid = item.Meta.LUID;
                    long rowid = _store.WriteRow(table, values, _store.FindGuid(DeviceId, table, luid));
                    string hash = SyncStore.Hash(_codec.Encode(columns, _store.ReadRow(table, rowid)));
                    _store.SetMapping(DeviceId, table, rowid, luid, hash);
                    // After the hash of the row as the device has it: the server ID given here
                    // goes back to the device with the rows changed on the server.
                    _store.GiveServerId(DeviceId, table, rowid);
                }
                tran.Commit();
            }
            Write("Put {0} -> {1} rows stored", table, put.Items.Length);
            return new StatusCommand(put.CmdID, StatusCode.ITEM_ADDED, "Rows stored");
        }
    }
}
