// Stand-in for the repository client SDK: the repository's annotation reasons, listed and changed by a list of commands.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Annotation
    {
        public static List<AnnotationReason> GetAnnotationReasons(ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => data.AnnotationReasons.OrderBy(r => r.Id).Select(r => new AnnotationReason(r.Id, r.Text)).ToList());
        }

        /// <summary>
        /// Runs the commands in order and fills results (one per command): error code 0 when the
        /// change was made, ObjectNotFoundException's code for an unknown reason,
        /// ObjectExistsException's for a text another reason has. Needs the annotation privilege.
        /// </summary>
        public static void UpdateAnnotationReasons(List<AnnotationReasonCommand> commands, AnnotationReasonCommandResult[] results, ISession session)
        {
            Session s = Entries.Of(session);
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)(Privileges.StampAdmin | Privileges.Administrator)) == 0)
                    throw new AccessDeniedException("Changing annotation reasons needs the annotation privilege.");
                for (int i = 0; i < commands.Count; i++)
                {
                    AnnotationReasonCommand c = commands[i];
                    AnnotationReasonRecord r = data.AnnotationReasons.FirstOrDefault(x => x.Id == c.Id);
                    bool taken = data.AnnotationReasons.Any(x => x != r && string.Equals(x.Text, c.Text, StringComparison.OrdinalIgnoreCase));
                    int code = 0;
                    int id = c.Id;
                    switch (c.CommandType)
                    {
                        case AnnotationReasonCommandType.AddAnnotationReason:
                            if (taken || string.IsNullOrWhiteSpace(c.Text))
                                code = 10;
                            else
                            {
                                id = data.AnnotationReasons.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1;
                                data.AnnotationReasons.Add(new AnnotationReasonRecord { Id = id, Text = c.Text });
                            }
                            break;
                        case AnnotationReasonCommandType.EditAnnotationReason:
                            if (r == null)
                                code = 9001;
                            else if (taken || string.IsNullOrWhiteSpace(c.Text))
                                code = 10;
                            else
                                r.Text = c.Text;
                            break;
                        default:
                            if (r == null)
                                code = 9001;
                            else
                                data.AnnotationReasons.Remove(r);
                            break;
                    }
                    if (i < results.Length)
                        results[i] = new AnnotationReasonCommandResult(id, code);
                }
            });
        }
    }
}
