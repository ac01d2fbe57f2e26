using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 购物车临时表
    /// </summary>			
    [Serializable]
    public class cart_item
    {
        /// <summary>
        /// Every string starts as "" and every number as 0, so a new line never holds null and
        /// callers can concatenate or compare fields without null checks.
        /// </summary>
        public cart_item()
        {
            this.goods_id = 0;
            this.item_id = 0;
            this.Name = "";
            this.SerialNo = "";
            this.color = "";
            this.Size = "";
            // Price is decimal so money sums stay exact; zero means no price has been set yet.
            this.price = 0M;
            this.Quantity = 0;
            // Weight is an int, so fractional weights cannot be stored and must be rounded by
            // whoever sets it.
            this.weight = 0;
            this.cover = "";
        }

        /// <summary>
        /// 产品ID
        /// </summary>
        public int goods_id { get; set; }

        /// <summary>
        /// SKU ID
        /// </summary>
        public int item_id { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>
        /// 颜色
        /// </summary>
        public string color { get; set; }

        /// <summary>
        /// 尺寸
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal price { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 重量
        /// </summary>
        public int weight { get; set; }

        /// <summary>
        /// 封面
        /// </summary>
        public string cover { get; set; }
    }
}
