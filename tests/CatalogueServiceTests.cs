/*
 * Drives ServiceHost's Catalogue through categories and their trees, field sets with fields,
 * variants with '|'-separated options, category field-set links, category groups, category
 * variants and products with their child lists. The Category and FieldSet helpers post a row and
 * return the new id from Data. The Product helper posts a product with two entries in each child
 * list. Each test posts rows, reads them back through the matching Get call and compares ids,
 * names, order and child lists. The last test breaks the schema to check that errors are logged
 * and turned into NotFound.
 */
using System.Net;
using CYRAREL.ADV.Infrastructure.Models.Custom.Responses;
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using Xunit;

namespace CYRAREL.ADV.Tests
{
    public class CatalogueServiceTests : ServiceHost
    {
        /// <summary>
        /// Posts a category with a logo under images/ named after it and returns the new id; the
        /// default parent of 0 makes a root.
        /// </summary>
        private long Category(string name, long parent = 0, int sortOrder = 0)
        {
            return Catalogue.PostCategory(new CategoryRequest { Name = name, Parent = parent, SortOrder = sortOrder, Logo = "images/" + name + ".png" }).Data;
        }

        /// <summary>
        /// Posts a field set whose fields each get their upper-cased name as label, and returns the
        /// set's id.
        /// </summary>
        private long FieldSet(string name, params string[] fields)
        {
            return Catalogue.PostFieldSet(new FieldSetRequest { Name = name, Fields = fields.Select(f => new FieldRequest { Name = f, Label = f.ToUpper() }).ToList() }).Data;
        }

        [Fact]
        public void PostedCategoriesAreCreatedUpdatedAndListedBySortOrder()
        {
            // Kitchens is posted first with SortOrder 2. The update then gives Bathrooms order 1,
            // so the list must follow SortOrder, not insert order.
            var second = Catalogue.PostCategory(new CategoryRequest { Name = "Kitchens", SortOrder = 2 });
            var first = Catalogue.PostCategory(new CategoryRequest { Name = "Bathrooms", SortOrder = 3 });
            // Posting with an existing Id updates that row and returns the same id.
            var update = Catalogue.PostCategory(new CategoryRequest { Id = first.Data, Name = "Baths", SortOrder = 1, Status = false });

            var categories = Catalogue.GetCategories();

            Assert.True(first.Data > 0 && second.Data > 0 && first.Data != second.Data);
            Assert.Equal((HttpStatusCode.OK, first.Data), (update.StatusCode, update.Data));
            Assert.Equal(HttpStatusCode.OK, categories.StatusCode);
            Assert.Equal(new[] { ("Baths", first.Data, false), ("Kitchens", second.Data, true) }, categories.Data!.Select(c => (c.Name, c.Id, c.Status)));
        }

        [Fact]
        public void CategoryTreeHoldsTheCategoryAndAllItsDescendantsOnly()
        {
            // Sibling shares the root but lies outside Child's branch. Its absence shows that the
            // tree holds only the requested category and its descendants, three levels deep here.
            long root = Category("Root");
            long child = Category("Child", root);
            Category("Sibling", root);
            long grandChild = Category("GrandChild", child);
            long greatGrandChild = Category("GreatGrandChild", grandChild);

            var tree = Catalogue.GetCategories(child);

            Assert.Equal(HttpStatusCode.OK, tree.StatusCode);
            // The ids are sorted because the order of the tree is not checked.
            Assert.Equal(new[] { child, grandChild, greatGrandChild }, tree.Data!.Select(c => c.Id).OrderBy(id => id));
        }

        [Fact]
        public void FieldSetsAreSavedWithTheirFieldsAndUpdateReplacesThem()
        {
            long sizes = FieldSet("Sizes", "width", "height");
            long colours = FieldSet("Colours", "paint");
            // Updating with a new field list replaces width and height with depth and length.
            Catalogue.PostFieldSet(new FieldSetRequest { Id = sizes, Name = "Dimensions", SortOrder = 2, Status = true, Fields = new List<FieldRequest> { new FieldRequest { Name = "depth" }, new FieldRequest { Name = "length" } } });

            var all = Catalogue.GetFieldSets();
            var one = Catalogue.GetFieldSets(sizes);

            // All sets come back ordered by SortOrder: Colours has 0 and Dimensions has 2.
            Assert.Equal(new[] { "Colours", "Dimensions" }, all.Data!.Select(s => s.Name));
            Assert.Equal(new[] { "PAINT" }, all.Data![0].Fields!.Select(f => f.Label));
            Assert.Equal(new[] { "depth", "length" }, one.Data!.Fields!.Select(f => f.Name).OrderBy(n => n));
            Assert.Equal((sizes, "Dimensions", 2), (one.Data.Id, one.Data.Name, one.Data.SortOrder));
            // A set posted with no Fields list still saves and can be read back by id.
            var bare = Catalogue.PostFieldSet(new FieldSetRequest { Name = "Bare" });
            Assert.Equal((HttpStatusCode.OK, "Bare"), (bare.StatusCode, Catalogue.GetFieldSets(bare.Data).Data!.Name));
        }

        [Fact]
        public void VariantsComeBackWithTheirOptionsSplit()
        {
            // Options and OptionImages are posted as '|'-separated text.
            var saved = Catalogue.PostVariants(new VariantRequest
            {
                Name = "Finish",
                Options = new List<VariantOptionRequest>
                {
                    new VariantOptionRequest { Name = "Wood", Options = "oak|pine", OptionImages = "oak.png|pine.png", SortOrder = 1 },
                    new VariantOptionRequest { Name = "Metal", Options = "steel", SortOrder = 2 }
                }
            });

            var variant = Assert.Single(Catalogue.GetVariants().Data!);

            Assert.Equal((saved.Data, "Finish", true), (variant.Id, variant.Name, variant.Status));
            Assert.Equal(new[] { "oak", "pine" }, variant.Options!.Single(o => o.Name == "Wood").Options);
            Assert.Equal(new[] { "oak.png", "pine.png" }, variant.Options!.Single(o => o.Name == "Wood").OptionImages);
            Assert.Equal(new[] { "steel" }, variant.Options!.Single(o => o.Name == "Metal").Options);
            // Metal had no images string, so OptionImages stays null rather than becoming an empty
            // array.
            Assert.Null(variant.Options!.Single(o => o.Name == "Metal").OptionImages);
            // A variant with no options list still saves.
            Assert.Equal(HttpStatusCode.OK, Catalogue.PostVariants(new VariantRequest { Name = "Plain" }).StatusCode);
        }

        [Fact]
        public void CategoryFieldSetsLinkACategoryToFieldSets()
        {
            long kitchens = Category("Kitchens");
            long other = Category("Other");
            long sizes = FieldSet("Sizes", "width", "height");
            long colours = FieldSet("Colours", "paint");
            // This unlinked field set must not appear among the kitchen's sets.
            FieldSet("Unlinked", "none");
            var link = Catalogue.PostCategoryFieldSet(new CategoryFieldsetRequest
            {
                Name = "Kitchen fields",
                CategoryId = kitchens,
                FieldSets = new List<CategoryFieldSetDetailRequest> { new CategoryFieldSetDetailRequest { FieldsetId = sizes, SortOrder = 1 }, new CategoryFieldSetDetailRequest { FieldsetId = colours, SortOrder = 2 } }
            });

            var links = Catalogue.GetCategoryFieldSets();
            // Called with a category id, it returns that category's field sets with their fields,
            // not the link rows.
            var fieldSets = Catalogue.GetCategoryFieldSets(kitchens);

            var saved = Assert.Single(links.Data!);
            Assert.Equal((link.Data, "Kitchens", "Kitchen fields"), (saved.Id, saved.Category, saved.Name));
            Assert.Equal(new[] { sizes, colours }, saved.FieldSets!.OrderBy(f => f.SortOrder).Select(f => f.Id));
            Assert.Equal(new[] { "Colours", "Sizes" }, fieldSets.Data!.Select(f => f.Name).OrderBy(n => n));
            Assert.Equal(new[] { "height", "width" }, fieldSets.Data!.Single(f => f.Id == sizes).Fields!.Select(f => f.Name).OrderBy(n => n));
            // A category with no link gives an empty list, and a link with no FieldSets still
            // saves.
            Assert.Empty(Catalogue.GetCategoryFieldSets(other).Data!);
            Assert.Equal(HttpStatusCode.OK, Catalogue.PostCategoryFieldSet(new CategoryFieldsetRequest { Name = "Empty", CategoryId = other }).StatusCode);
        }

        [Fact]
        public void CategoryGroupsListTheirMembersWithUrlsAndFieldSets()
        {
            // Kitchens is created first with the higher sort order, so the group's member order
            // can be seen to follow SortOrder.
            long kitchens = Category("Kitchens", sortOrder: 2);
            long baths = Category("Baths", sortOrder: 1);
            long sizes = FieldSet("Sizes", "width");
            // Only Kitchens gets a field set, so Baths must come back with an empty list rather
            // than null.
            Catalogue.PostCategoryFieldSet(new CategoryFieldsetRequest { CategoryId = kitchens, FieldSets = new List<CategoryFieldSetDetailRequest> { new CategoryFieldSetDetailRequest { FieldsetId = sizes } } });
            var saved = Catalogue.PostCategoryGroup(new CategoryGroupRequest
            {
                Name = "Rooms",
                Logo = "groups/rooms.png",
                Categories = new List<CategoryGroupDetailRequest> { new CategoryGroupDetailRequest { CategoryId = kitchens }, new CategoryGroupDetailRequest { CategoryId = baths } }
            });

            // The argument does not appear in the expected URLs, which are
            // /wwwroot/CATEGORY_IMAGES/ followed by the logo's file name.
            var group = Assert.Single(Catalogue.GetCategoryGroups("/unused").Data!);

            Assert.Equal((saved.Data, "Rooms", "groups/rooms.png"), (group.Id, group.Name, group.Logo));
            // Only the file name of groups/rooms.png is kept in the URL.
            Assert.Equal("/wwwroot/CATEGORY_IMAGES/rooms.png", group.RelativeUrl);
            Assert.Equal(new[] { "Baths", "Kitchens" }, group.Categories!.Select(c => c.Category));
            Assert.Equal("/wwwroot/CATEGORY_IMAGES/Kitchens.png", group.Categories![1].RelativeUrl);
            Assert.Empty(group.Categories![0].FieldSets!);
            Assert.Equal("Sizes", Assert.Single(group.Categories![1].FieldSets!).Name);
            Assert.Equal(HttpStatusCode.OK, Catalogue.PostCategoryGroup(new CategoryGroupRequest { Name = "Empty" }).StatusCode);
        }

        [Fact]
        public void CategoryVariantsAreSavedWithTheirOptions()
        {
            long kitchens = Category("Kitchens");
            // Variant ids 7 and 8 are linked without those variants ever being created.
            var saved = Catalogue.PostCategoryVariants(new CategoryVariantRequest
            {
                Name = "Kitchen finishes",
                CategoryId = kitchens,
                Options = new List<CategoryVariantOptionRequest> { new CategoryVariantOptionRequest { VariantId = 7, SortOrder = 1 }, new CategoryVariantOptionRequest { VariantId = 8, SortOrder = 2 } }
            });

            var variant = Assert.Single(Catalogue.GetCategoryVariants().Data!);

            Assert.Equal((saved.Data, "Kitchens", "Kitchen finishes", kitchens), (variant.Id, variant.Category, variant.Name, variant.CategoryId));
            Assert.Equal(new long[] { 7, 8 }, variant.Options!.OrderBy(o => o.SortOrder).Select(o => o.VariantId));
            // Each option row points back at the new category variant.
            Assert.All(variant.Options!, o => Assert.Equal(saved.Data, o.CategoryVariantId));
            Assert.Equal(HttpStatusCode.OK, Catalogue.PostCategoryVariants(new CategoryVariantRequest { Name = "None", CategoryId = kitchens }).StatusCode);
        }

        /// <summary>
        /// Posts a product tagged new|sale with two images, two specifications and two related
        /// products, and returns the whole Response.
        /// </summary>
        private Response<long> Product(string name, long categoryId, decimal salesPrice = 12.5m)
        {
            return Catalogue.PostProducts(new ProductRequest
            {
                Name = name,
                CategoryId = categoryId,
                Tags = "new|sale",
                SalesPrice = salesPrice,
                MediaInfos = new List<ProductImageRequest> { new ProductImageRequest { MediaInfo = "front.png", ContentType = "image/png", SortOrder = 1 }, new ProductImageRequest { MediaInfo = "side.jpg", ContentType = "image/jpeg", SortOrder = 2 } },
                Specifications = new List<ProductSpecificationRequest> { new ProductSpecificationRequest { FieldSetId = 1, FieldId = 2, FieldValue = "60cm" }, new ProductSpecificationRequest { FieldSetId = 1, FieldId = 3, FieldValue = "white" } },
                RelatedProducts = new List<RelatedProductRequest> { new RelatedProductRequest { RelatedProductId = 40, SortOrder = 1 }, new RelatedProductRequest { RelatedProductId = 41, SortOrder = 2 } }
            });
        }

        [Fact]
        public void ProductsComeBackWithCategoryChildListsAndTags()
        {
            long kitchens = Category("Kitchens");
            // One price with a fraction and one without check that both read back as exact
            // decimals.
            var saved = Product("Sink", kitchens, 420.50m);
            Product("Tap", kitchens, 189m);

            var products = Catalogue.GetProducts().Data!;
            var product = products.Single(p => p.Name == "Sink");

            Assert.Equal((saved.Data, "Sink", "Kitchens", 420.50m), (product.Id, product.Name, product.Category, product.SalesPrice));
            Assert.Equal(189m, products.Single(p => p.Name == "Tap").SalesPrice);
            Assert.Equal(new[] { "new", "sale" }, product.ProductTags);
            Assert.Equal(new[] { ("front.png", "image/png"), ("side.jpg", "image/jpeg") }, product.MediaInfos!.OrderBy(m => m.SortOrder).Select(m => (m.MediaInfo, m.ContentType)));
            Assert.Equal(new[] { "60cm", "white" }, product.Specifications!.Select(s => s.FieldValue).OrderBy(v => v));
            Assert.Equal(new long[] { 40, 41 }, product.RelatedProducts!.Select(r => r.RelatedProductId).OrderBy(id => id));
            // A product with no Tags gives null ProductTags.
            Catalogue.PostProducts(new ProductRequest { Name = "Plug", CategoryId = kitchens });
            Assert.Null(Catalogue.GetProducts().Data!.Single(p => p.Name == "Plug").ProductTags);
        }

        [Fact]
        public void UpdateReplacesANonEmptyChildListAndKeepsAnEmptyOne()
        {
            long kitchens = Category("Kitchens");
            long id = Product("Sink", kitchens).Data;

            // An empty MediaInfos list and a null RelatedProducts both leave their stored rows as
            // they were. The non-empty Specifications list replaces the two old rows with one.
            Catalogue.PostProducts(new ProductRequest
            {
                Id = id,
                Name = "Double sink",
                CategoryId = kitchens,
                Tags = "sale",
                MediaInfos = new List<ProductImageRequest>(),
                Specifications = new List<ProductSpecificationRequest> { new ProductSpecificationRequest { FieldSetId = 1, FieldId = 2, FieldValue = "90cm" } }
            });
            var product = Assert.Single(Catalogue.GetProducts().Data!);

            Assert.Equal(("Double sink", id), (product.Name, product.Id));
            Assert.Equal("90cm", Assert.Single(product.Specifications!).FieldValue);
            Assert.Equal(2, product.MediaInfos!.Count);
            Assert.Equal(2, product.RelatedProducts!.Count);
        }

        [Fact]
        public void AFailingQueryIsLoggedAndSwallowed()
        {
            Category("Kitchens");
            // Dropping the table after one insert makes the next read and save fail inside the
            // service.
            new Microsoft.Data.Sqlite.SqliteCommand("DROP TABLE Categories", Connection).ExecuteNonQuery();
            var errors = new StringWriter();
            var standardError = Console.Error;
            // Standard error is captured so the test can count the logged errors; the finally
            // block restores it even when an assert fails.
            Console.SetError(errors);
            try
            {
                var categories = Catalogue.GetCategories();
                var saved = Catalogue.PostCategory(new CategoryRequest { Name = "Baths" });

                // A failed read gives NotFound with null Data, and a failed save gives NotFound
                // with id 0.
                Assert.Equal((HttpStatusCode.NotFound, (IList<CYRAREL.ADV.Infrastructure.Models.Database.Categories>?)null), (categories.StatusCode, categories.Data));
                Assert.Equal((HttpStatusCode.NotFound, 0L), (saved.StatusCode, saved.Data));
                // Both failures log a message naming the missing table; splitting on that text
                // gives three pieces for two hits.
                Assert.Equal(2, errors.ToString().Split("no such table: Categories").Length - 1);
            }
            finally
            {
                Console.SetError(standardError);
            }
        }
    }
}
