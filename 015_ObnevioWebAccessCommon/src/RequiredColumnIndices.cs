/*
 * A bag of public int fields, one per column role such as id, name, flags or volume, which
 * ListingDatum carries in its requiredColumnIndices field. There is no logic or initialiser, so
 * every field starts at 0 until a caller sets it, and within this class 0 cannot be told apart
 * from an unset value.
 */
namespace Obnevio.WebAccess.Common
{
    public class RequiredColumnIndices
    {
        public int idIndex;
        public int nameIndex;
        public int flagIndex;
        public int volIndex;
        public int templateIndex;
        public int extIndex;
        public int plockOwnerIndex;
        public int lockOwnerIndex;
        public int typeIndex;
        public int linkToIndex;
        public int linkTypeIndex;
        public int pathIndex;
        public int elecSizeIndex;
        public int numPagesIndex;
        public int featureRightsIndex;
        public int versionControlIndex;
        public int versionControlCheckoutIndex;
        public int permissionsRawIndex;
        public int vitalIndex;
        public int rfidIndex;

        public int dispDateIndex;
        public int isDispIndex;
        public int closedIndex;

        public int recycleguid;
        public int recyclesid;

        public int mimetype;
        public int doctype;

        public int pagenum;
        public int hitCountIndex;

        public int hasImagePagesIndex;
        public int signatureCountIndex;

        public int entryColorIndex;
        public int autoVerDocsIndex;
        public int linkGroupIndex;

        public int checkedOutSIDIndex;

        public int parentIdIndex;
    }
}
