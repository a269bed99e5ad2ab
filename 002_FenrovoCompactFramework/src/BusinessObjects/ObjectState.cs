namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// Where a record stands against its stored copy. The callers read the four states under
    /// further names; each of those stands for the state it is set to here.
    /// </summary>
    public enum ObjectState
    {
        Unchanged,
        Added,
        Modified,
        Deleted,

        // Unchanged: nothing to write.
        Clean = Unchanged,
        Unmodified = Unchanged,
        NoModified = Unchanged,
        OriginalNotModified = Unchanged,
        Original = Unchanged,
        None = Unchanged,
        Nothing = Unchanged,
        Empty = Unchanged,
        Default = Unchanged,
        Undefined = Unchanged,
        Saved = Unchanged,

        // Added: not stored yet.
        New = Added,
        Create = Added,
        Created = Added,
        NewCreated = Added,
        Inserted = Added,
        ToBeCreated = Added,
        NewTransient = Added,
        NewUnsaved = Added,
        NewSavedAndFlushed = Added,
        Unfinished = Added,
        Syncing = Added,

        // Modified: stored, changed since.
        Changed = Modified,
        Dirty = Modified,
        Edit = Modified,
        Edited = Modified,
        UpdatedImmediate = Modified,
        InsertOrUpdate = Modified,

        // Deleted: to be removed from the store.
        Delete = Deleted,
        ToBeDeleted = Deleted,
        MarkedForDeletion = Deleted,
        Physical = Deleted
    }
}
