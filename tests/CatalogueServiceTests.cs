using System.Net;
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using Xunit;

namespace CYRAREL.ADV.Tests
{
    public class CatalogueServiceTests : ServiceHost
    {
        [Fact]
        public void PostedCategoriesAreListedBySortOrder()
        {
            var second = Catalogue.PostCategory(new CategoryRequest { Name = "Kitchens", SortOrder = 2 });
            var first = Catalogue.PostCategory(new CategoryRequest { Name = "Bathrooms", SortOrder = 1 });

            var categories = Catalogue.GetCategories();

            Assert.Equal(HttpStatusCode.OK, categories.StatusCode);
            Assert.Equal(new[] { "Bathrooms", "Kitchens" }, categories.Data!.Select(c => c.Name));
            Assert.Equal(new[] { first.Data, second.Data }, categories.Data!.Select(c => c.Id));
            Assert.True(categories.Data!.All(c => c.Status));
        }
    }
}
