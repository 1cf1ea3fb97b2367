/*
 * Holds two preset MyData records and looks up a record's SubClass list by Id.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataObjects
{
	public class MyDataSource
	{
		/// <summary>
		/// The static arrays are set before any instance exists, so this initializer sees them
		/// filled.
		/// </summary>
		protected MyData[] _data = new MyData[] { new MyData("1", "title1", _descriptions1, 1, 1.0),
                                                  new MyData("2", "title2", _descriptions2, 2, 2.0) };

        private static SubClass[] _descriptions1 = new SubClass[] { new SubClass("Jane", "Doe"), 
                                                    new SubClass("John", "Roe") };

        private static SubClass[] _descriptions2 = new SubClass[] { new SubClass("222", "333"), 
                                                    new SubClass("sfsdf", "dfsdvf") };

        public IList<MyData> GetData { get { return _data; } }

        public IList<SubClass> GetSubData(string iddd)
        {
            // Ordinal match on the first Id; "2" gives the second list, an unknown id gives null.
            return _data.FirstOrDefault(d => d.Id == iddd)?.Description;
        }
	}
}
