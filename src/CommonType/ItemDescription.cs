/*
 * Plain data holder describing an item by type, subtype, resource name and path.
 */
namespace CommonType
{
    public class ItemDescription
    {
        public ITEM_TYPE itemType;

        //무기류, 방어구 등
        public int subType;

        public string rcsName = string.Empty;
        public string rcsPath = string.Empty;
    }
}
