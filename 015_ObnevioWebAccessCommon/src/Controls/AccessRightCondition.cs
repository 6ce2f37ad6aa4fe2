/*
 * Pairs a precondition access right with the right it supports; ToString writes both as numbers in
 * the form "{ pre:1,supp:4}", the doubled braces yielding literal braces.
 */
using LFSO91Lib;

namespace Obnevio.WebAccess.Common.Controls
{
    public class AccessRightCondition
    {
        public Access_Right PreconditionRight;
        public Access_Right SupportedRight;

        public AccessRightCondition(Access_Right preRight, Access_Right suppRight)
        {
            this.PreconditionRight = preRight;
            this.SupportedRight = suppRight;
        }

        public override string ToString()
        {
            return string.Format("{{ pre:{0},supp:{1}}}", ((int)PreconditionRight).ToString("d"), ((int)SupportedRight).ToString("d"));
        }
    }
}
