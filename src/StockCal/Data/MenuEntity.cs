/*
 * Shapes for the embedded StrategyMenu.json and StrategyDetails.json that CommonFunc reads:
 * MenuEntity groups SubMenuEntity items under a MainID, and FNODetails describes one entry, found
 * by its MenuID and SubMenuID pair, with its Options list. Profit and Loss are kept as strings.
 */
using System.Collections.Generic;

namespace StockCal.Data
{
    public class MenuEntity
    {
        public int MainID { get; set; }
        public List<SubMenuEntity> SubMenu { get; set; }
    }

    public class SubMenuEntity
    {
        public int SubMenuID { get; set; }
        public string Text { get; set; }
        public string Icon { get; set; }
        public string Profit { get; set; }
        public string Loss { get; set; }
    }

    public class FNODetails
    {
        public int MenuID { get; set; }
        public int SubMenuID { get; set; }
        public string Description { get; set; }
        public string ImageName { get; set; }
        public string OptionType { get; set; }
        public int CurrentIndex { get; set; }
        public int ClosingIndex { get; set; }
        public List<OptionInput> Options { get; set; }
    }
}
