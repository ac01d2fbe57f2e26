/*
 * Models a product with its classification, prices, stock, sales and comment counters, and its
 * spec and extension lists. The constructor gives every one of its fields a starting value,
 * including new category, model and brand objects and empty lists, so a freshly built goods can be
 * read or filled in without null checks. specs and values hold structured spec data, value holds a
 * spec default as text, and attrs keeps attributes as a single string rather than as
 * ProductAttribute objects.
 */
using System;
using System.Collections.Generic;

namespace PRINELIN.Model
{
    ///<summary>
    /// 产品模型
    ///</summary>
    [Serializable]
    public class goods
    {
        public goods()
		{
            id = 0;
            // this. marks the left side as the property, while new category() resolves to the
            // type, since the property and its type share a name; model and brand work the same
            // way.
            this.category = new category();
            this.model = new model();
            this.brand = new brand();
            // Strings start as empty text, so string operations on a new product do not meet null.
            name = "";
            no = "";
            intro = "";
            cover = "";
            // islince and isprice are byte flags that start at 0; the setters accept any value
            // from 0 to 255 and do not restrict them to 0 or 1.
            islince = 0;
            isprice = 0;
            hits = 0;
            store = 0;
            // market and price are decimal, so 0 here is an exact zero; neither setter enforces a
            // range or any ordering between the two prices.
            market = 0;
            price = 0;
            weight = 0;
            trades = 0;
            comment = "";
            comments = 0;
            // value keeps the spec default as one string, while specs and values below hold the
            // structured entries; nothing in this class keeps the two in step.
            value = "";
            // specs, values and extras each get a new empty list for every instance, so adding to
            // one product's list never changes another product's list.
            specs = new List<ProductSpec>();
            values = new List<specvalue>();
            // attrs is plain text rather than a list of ProductAttribute; any structure inside it
            // is left to the code that writes and reads it.
            attrs = "";
            extras = new List<goods_extra>();
		}

        private int _id;
        /// <summary>
        /// 产品编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private category _category;
        /// <summary>
        /// 所属分类
        /// </summary>
        public category category
        {
            get { return _category; }
            set { _category = value; }
        }

        private model _model;
        /// <summary>
        /// 通用模型
        /// </summary>
        public model model
        {
            get { return _model; }
            set { _model = value; }
        }

        private brand _brand;
        /// <summary>
        /// 所属品牌
        /// </summary>
        public brand brand
        {
            get { return _brand; }
            set { _brand = value; }
        }

        private string _name;
        /// <summary>
        /// 产品名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _no;
        /// <summary>
        /// 商品条码
        /// </summary>
        public string no
        {
            get { return _no; }
            set { _no = value; }
        }

        private string _intro;
        /// <summary>
        /// 产品简介
        /// </summary>
        public string intro
        {
            get { return _intro; }
            set { _intro = value; }
        }

        private string _cover;
        /// <summary>
        /// 封面缩略图
        /// </summary>
        public string cover
        {
            get { return _cover; }
            set { _cover = value; }
        }

        private byte _islince;
        /// <summary>
        /// 是否上架
        /// </summary>
        public byte islince
        {
            get { return _islince; }
            set { _islince = value; }
        }

        private byte _isprice;
        /// <summary>
        /// 是否询价格
        /// </summary>
        public byte isprice
        {
            get { return _isprice; }
            set { _isprice = value; }
        }

        private int _hits;
        /// <summary>
        /// 点击数
        /// </summary>
        public int hits
        {
            get { return _hits; }
            set { _hits = value; }
        }

        private int _store;
        /// <summary>
        /// 库存数
        /// </summary>
        public int store
        {
            get { return _store; }
            set { _store = value; }
        }
        
        private decimal _market;
        /// <summary>
        /// 市场价
        /// </summary>
        public decimal market
        {
            get { return _market; }
            set { _market = value; }
        }

        private decimal _price;
        /// <summary>
        /// 电商价
        /// </summary>
        public decimal price
        {
            get { return _price; }
            set { _price = value; }
        }
        
        private int _weight;
        /// <summary>
        /// 重量
        /// </summary>
        public int weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        private int _trades;
        /// <summary>
        /// 交易数量
        /// </summary>
        public int trades
        {
            get { return _trades; }
            set { _trades = value; }
        }

        private string _comment;
        /// <summary>
        /// 评价概况
        /// </summary>
        public string comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        private int _comments;
        /// <summary>
        /// 留评数
        /// </summary>
        public int comments
        {
            get { return _comments; }
            set { _comments = value; }
        }

        private string _value;
        /// <summary>
        /// 规格默认值
        /// </summary>
        public string value
        {
            // Inside this setter, value is the implicit parameter, not the property of the same
            // name, so the incoming text is what gets stored.
            get { return _value; }
            set { _value = value; }
        }

        private List<ProductSpec> _specs;
        /// <summary>
        /// 产品规格集合
        /// </summary>
        public List<ProductSpec> specs
        {
            get { return _specs; }
            set { _specs = value; }
        }

        private List<specvalue> _values;
        /// <summary>
        /// 规格库存集合
        /// </summary>
        public List<specvalue> values
        {
            get { return _values; }
            set { _values = value; }
        }


        private string _attrs;
        /// <summary>
        /// 产品属性
        /// </summary>
        public string attrs
        {
            get { return _attrs; }
            set { _attrs = value; }
        }

        private List<goods_extra> _extras;
        /// <summary>
        /// 产品扩展信息集合
        /// </summary>
        public List<goods_extra> extras
        {
            get { return _extras; }
            set { _extras = value; }
        }
        
    }
}
