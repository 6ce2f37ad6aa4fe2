using System;
using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Provides functions to interact with annotation reasons.
    /// </summary>
    internal class AnnotationReasonHandler : Management.IAnnotationReason
    {
        private WARepository m_repo;

        internal AnnotationReasonHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// Gets an array of all annotation reasons.
        /// </summary>
        /// <returns>An array based object containing all the annotation reasons.</returns>
        public WebAnnotationReason[] GetAllAnnotationReasons()
        {
            // Results are copied into web objects so that only the id and text of each reason
            // reach the client.
            List<WebAnnotationReason> reasons = new List<WebAnnotationReason>();
            var annotationReasons = Obnevio.RepositoryAccess.Annotation.GetAnnotationReasons(m_repo.Session);
            foreach (AnnotationReason reason in annotationReasons)
            {
                WebAnnotationReason webReason = new WebAnnotationReason();
                webReason.ID = reason.Id;
                webReason.Text = reason.Text;
                reasons.Add(webReason);
            }
            return reasons.ToArray();
        }

        /// <summary>
        /// Edits the annotation reasons on the server.
        /// </summary>
        /// <param name="reasons">New reasons to be set on the server.</param>
        /// <param name="oldReasons">Old reasons. This is used to compare to find out if a reason has been deleted.</param>
        /// <param name="force">Allows the update to be forced, even when reasons are in use.</param>
        /// <returns>Returns an array of WebAnnotationReasonCommandResult indicating if the command has been sucessful.</returns>
        public WebAnnotationReasonCommandResult[] EditAnnotations(WebAnnotationReason[] reasons, WebAnnotationReason[] oldReasons, bool force)
        {
            List<AnnotationReasonCommand> commandList = new List<AnnotationReasonCommand>();
            foreach (WebAnnotationReason newReason in reasons)
            {
                AnnotationReasonCommand command = new AnnotationReasonCommand();
                // An id of -1 marks a reason the client created; it becomes an add command
                // carrying only text and no id.
                if (newReason.ID == -1)
                {
                    //Create a reason that did not exist before.
                    command.CommandType = AnnotationReasonCommandType.AddAnnotationReason;
                    command.Text = newReason.Text;
                    command.Force = force;
                    commandList.Add(command);
                }
                else
                {//If this reason id exists in the old list, edit it.
                    // A reason whose id is neither -1 nor present in the old list produces no
                    // command at all, so it is silently ignored.
                    bool idExists = false;
                    // The lookups compare every new reason with every old one, so the cost grows
                    // with the product of the two list sizes.
                    foreach (WebAnnotationReason reason in oldReasons)
                    {
                        if (reason.ID == newReason.ID)
                        {
                            idExists = true;
                            break;
                        }
                    }

                    if (idExists)
                    {
                        command.Id = newReason.ID;
                        command.CommandType = AnnotationReasonCommandType.EditAnnotationReason;
                        command.Text = newReason.Text;
                        command.Force = force;
                        commandList.Add(command);
                    }
                }
            }

            //Check for deletes.
            foreach (WebAnnotationReason oldReason in oldReasons)
            {
                // Any old id missing from the new list becomes a remove command; with force false,
                // the repository decides what happens to reasons still in use.
                bool newReasonListContainsOld = false;
                AnnotationReasonCommand command = new AnnotationReasonCommand();
                foreach (WebAnnotationReason newReason in reasons)
                {
                    //Check if oldReason exists in the newReason
                    if (oldReason.ID == newReason.ID)
                    {
                        newReasonListContainsOld = true;
                        break;
                    }
                }

                if (!newReasonListContainsOld)
                {
                    command.Id = oldReason.ID;
                    command.CommandType = AnnotationReasonCommandType.RemoveAnnotationReason;
                    command.Force = force;
                    commandList.Add(command);
                }
            }

            int commandCount = commandList.Count;
            List<WebAnnotationReasonCommandResult> result = new List<WebAnnotationReasonCommandResult>();
            // The result array is sized to the command count and is filled by
            // UpdateAnnotationReasons, so each result lines up with its command by position.
            AnnotationReasonCommandResult[] commandResultArray = new AnnotationReasonCommandResult[commandCount];
            RepositoryAccess.Annotation.UpdateAnnotationReasons(commandList, commandResultArray, m_repo.Session);
            Util.CachedRedactionReasons.Clear(m_repo.Name);

            foreach (AnnotationReasonCommandResult commandResult in commandResultArray)
            {
                WebAnnotationReasonCommandResult webResult = new WebAnnotationReasonCommandResult();
                webResult.Id = commandResult.Id;
                webResult.ErrorCode = commandResult.ErrorCode;
                // Error code 9054 gets no message text; every other code, including success codes,
                // is turned into a message through a repository exception.
                if (commandResult.ErrorCode != 9054)
                {
                    webResult.ErrorMessage = ErrorHandler.GetErrorObjectMessage(new ObnevioRepositoryException(commandResult.ErrorCode));
                }
                result.Add(webResult);

            }
            return result.ToArray();
        }
    }

    /// <summary>
    /// A web object representation of Obnevio.RepositoryAccess.AnnotationReason.
    /// </summary>
    [Serializable]
    public class WebAnnotationReason
    {
        public int ID;
        public string Text;
    }

    /// <summary>
    /// A web object representation of Obnevio.RepositoryAccess.AnnotationReasonCommandResult.
    /// </summary>
    [Serializable]
    public class WebAnnotationReasonCommandResult
    {
        public int Id;
        public int ErrorCode;
        public string ErrorMessage;
    }
}
