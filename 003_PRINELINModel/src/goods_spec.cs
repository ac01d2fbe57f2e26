/*
 * Groups four integer ids with plain get/set properties. Because it is internal and not marked
 * Serializable, it is visible only inside its own assembly.
 */
namespace PRINELIN.Model
{
	/// <summary>
	/// goods_spec:实体类
	/// </summary>
	internal class goods_spec
	{
		#region Model

        /// <summary>
        /// None of the fields is initialized, so every id reads 0 until it is set.
        /// </summary>
        private int _goods_id;
        public int goods_id
        {
            get { return _goods_id; }
            set { _goods_id = value; }
        }

        private int _parent_id;
        public int parent_id
        {
            get { return _parent_id; }
            set { _parent_id = value; }
        }

        private int _spec_id;
        public int spec_id
        {
            get { return _spec_id; }
            set { _spec_id = value; }
        }

        private int _value_id;
        public int value_id
        {
            get { return _value_id; }
            set { _value_id = value; }
        }

		#endregion Model	
	}
}
