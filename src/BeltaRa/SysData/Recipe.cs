/*
 * Links a Main_Item to a Sub_Item with a quantity, a formula string and a cost centre.
 */
namespace BeltaRa.SysData
{
    public class Recipe
    {
        public string Cost_Centre { get; set; }
        public int? Counter { get; set; }
        public string Formula { get; set; }
        public string Main_Item { get; set; }
        public double? Quantity { get; set; }
        public string Sub_Item { get; set; }
    }
}
