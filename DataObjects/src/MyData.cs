/*
 * Holds one record: an id, a title, a SubClass list and two numbers, all set by the constructor
 * and read through getter-only properties. MyDataSource builds these records.
 */
using System.Collections.Generic;

namespace DataObjects
{
	public class MyData
	{
		public MyData(string id, string title, SubClass[] description, int propertyInt, double propertyDouble)
		{
			_id = id;
			_title = title;
            // The array is stored as given, so the caller shares it and it stays fixed size
            // through IList.
            _description = description;
            _propertyInt = propertyInt;
            _propertyDouble = propertyDouble;
		}

        public string Id
        {
            get { return _id; }
        }
        private string _id;

        public string Title
        {
            get { return _title; }
        }
        private string _title;

        public IList<SubClass> Description
        {
            get { return _description; }
        }
        private IList<SubClass> _description;

        public int PropertyInt
        {
            get { return _propertyInt; }
        }
        private int _propertyInt;

        public double PropertyDouble
        {
            get { return _propertyDouble; }
        }
        private double _propertyDouble;
    }
}
