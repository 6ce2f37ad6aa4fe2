/*
 * Extension methods that check permission flag values bit by bit: each HasAll is true only when
 * every bit of test is also set in target, and HasAny is true when one listed value is wholly
 * present.
 */
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Util
{
    public static class EnumHelper
    {
        /// <summary>
        /// For target 0110 and test 0100, the AND gives 0100, so true; test 0101 gives 0100, so
        /// false. A zero test is always true.
        /// </summary>
        public static bool HasAll(this EntryRights target, EntryRights test)
        {
            return (target & test) == test;
        }

        /// <summary>
        /// An empty list returns false. Each element must be wholly contained; a partial bit
        /// overlap does not count.
        /// </summary>
        public static bool HasAny(this FieldRights target, params FieldRights[] test)
        {
            foreach (var right in test)
            {
                if ((target & right) == right)
                {
                    return true;
                }
            }
            return false;
        }


        public static bool HasAll(this FieldRights target, FieldRights test)
        {
            return (target & test) == test;
        }

        public static bool HasAll(this FeatureRights target, FeatureRights test)
        {
            return (target & test) == test;
        }

        public static bool HasAll(this Privileges target, Privileges test)
        {
            return (target & test) == test;
        }

        public static bool HasAll(this VolumeRights target, VolumeRights test)
        {
            return (target & test) == test;
        }

        public static bool HasAll(this TemplateRights target, TemplateRights test)
        {
            return (target & test) == test;
        }
    }
}
