namespace Contracts.WebAccess
{
    /// <summary>
    /// Undo and redo of the last command in a repository.
    /// </summary>
    interface IUndoService
    {
        UndoResult ExecuteUndoCommand(string repoName);
        UndoResult ExecuteRedoCommand(string repoName);
    }
}
