namespace ProSale.Formes
{
    /// <summary>
    /// A row of the return cart in BackGoodesView, printed by Print57 and Print80.
    /// </summary>
    public class ReturnItemTmp
    {
        public string Name { get; set; }
        public double Quantity { get; set; }
        public double Price { get; set; }
        public double Total { get; set; }
        public double MaxQuantity { get; set; }
    }
}
