/*
 * Checks MyDataSource with xUnit: GetData must list two records titled title1 then title2, and
 * GetSubData("2") must return the second record's Description, with null for "3" or a null id.
 */
using System.Linq;
using DataObjects;
using Xunit;

namespace DataObjects.Tests
{
    public class MyDataSourceTests
    {
        [Fact]
        public void GetDataListsBothRecords()
        {
            var titles = new MyDataSource().GetData.Select(d => d.Title);

            Assert.Equal(new[] { "title1", "title2" }, titles);
        }

        [Fact]
        public void GetSubDataFindsTheRecordById()
        {
            var source = new MyDataSource();

            // Assert.Same passes only when GetSubData returns the very instance the record holds,
            // not an equal copy.
            Assert.Same(source.GetData[1].Description, source.GetSubData("2"));
            Assert.Null(source.GetSubData("3"));
            Assert.Null(source.GetSubData(null));
        }
    }
}
