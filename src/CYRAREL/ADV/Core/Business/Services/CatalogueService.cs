/*
 * Reads and writes a product catalogue: categories and their recursive trees, field sets with
 * their fields, variants with option lists, the records that attach field sets, variants and
 * groups to categories, and products with images, specifications and related products. Every
 * public method follows one shape: build a Response preset to NotFound with empty Data, open a
 * UnitOfWork over the shared IDbConnection, run SQL through its repositories, then set Data and
 * OK. Any exception is logged and swallowed, so callers receive the preset NotFound response
 * instead of an exception. Post methods insert when Id is zero or below and update otherwise, and
 * those with child rows replace them wholesale when the request lists any. GetCategoryGroups calls
 * GetCategoryFieldSets for each member category, nesting a second UnitOfWork on the same
 * connection.
 */
using Dapper;
using CYRAREL.ADV.Core.Repository.Repositories;
using CYRAREL.ADV.Infrastructure.Interfaces;
using CYRAREL.ADV.Infrastructure.Interfaces.Business;
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using CYRAREL.ADV.Infrastructure.Models.Custom.Responses;
using CYRAREL.ADV.Infrastructure.Models.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;

namespace CYRAREL.ADV.Core.Business.Services
{
    /// <summary>
    /// Keeps no state between calls apart from the three injected objects, so its methods can be
    /// called in any order; each call builds and disposes its own UnitOfWork.
    /// </summary>
    public class CatalogueService : ICatalogueService
    {
        /// <summary>
        /// Receives every caught exception; the error path is the only place any method in this
        /// class logs.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// The single connection that every UnitOfWork in this class wraps, so all calls made on
        /// one service instance share it, including the nested call from GetCategoryGroups into
        /// GetCategoryFieldSets.
        /// </summary>
        private readonly IDbConnection _connection;
        private readonly IUtilityFunctions _utilityFunctions;

        /// <summary>
        /// Only assigns the dependencies; the constructor runs no SQL and opens nothing itself.
        /// </summary>
        public CatalogueService(ILogger logger, IDbConnection connection, IUtilityFunctions utilityFunctions)
        {
            _connection = connection;
            _utilityFunctions = utilityFunctions;
            _logger = logger;
        }

        /// <summary>
        /// Returns every category ordered by SortOrder as a flat list; parent links stay in each
        /// row's Parent value and are not assembled into a tree here.
        /// </summary>
        public Response<IList<Categories>> GetCategories()
        {
            // Preset to the failure result: it is only overwritten with data and OK once every
            // step inside the try block has succeeded.
            Response<IList<Categories>> response = new Response<IList<Categories>>
            {
                Data = null,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    string sql = "SELECT * FROM Categories ORDER BY SortOrder";
                    // ToList materialises the rows inside the using block, so the list handed back
                    // no longer needs the unit of work after it is disposed.
                    response.Data = unitOfWork.CategoryRepository.GetAll(new CommandDefinition(sql)).ToList();
                    // An empty Categories table still counts as success: Data becomes an empty
                    // list and the status OK.
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                // Logging takes the place of rethrowing, so the caller gets the preset NotFound
                // response with null Data and never sees the exception itself.
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Upserts one category and returns its id. An Id above zero loads that row, overwrites
        /// every editable column from the request, including Status, and saves it. An Id of zero or
        /// below inserts a new row instead; the id returned by Add is written back into request.Id,
        /// so the caller's request object changes as well.
        /// </summary>
        public Response<long> PostCategory(CategoryRequest request)
        {
            Response<long> response = new Response<long>
            {
                Data = 0,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    Categories category = null;

                    // Example: Id 7 loads and updates row 7; Id 0 or -1 goes to the insert branch
                    // below.
                    if (request.Id > 0)
                    {
                        string sql = @"SELECT * FROM Categories WHERE Id=" + request.Id;
                        category = unitOfWork.CategoryRepository.Get(new CommandDefinition(sql));
                        // When no row has this id, nothing is written, yet the method still
                        // returns request.Id with OK, so the response alone does not tell a
                        // missing row from a successful update.
                        if (category != null)
                        {
                            category.Name = request.Name;
                            category.Status = request.Status;
                            category.Description = request.Description;
                            category.Icons = request.Icons;
                            category.CLevel = request.CLevel;
                            category.Logo = request.Logo;
                            category.Parent = request.Parent;
                            category.SortOrder = request.SortOrder;
                            category.IsHot = request.IsHot;
                            category.IsNew = request.IsNew;
                            category.IsPopular = request.IsPopular;
                            category.Url = request.Url;
                            // Update receives the whole loaded entity, so any column not assigned
                            // above keeps the value just read from the database.
                            unitOfWork.CategoryRepository.Update(category);
                        }
                    }
                    else
                    {
                        // Status is fixed to true for a new category; request.Status is only used
                        // by the update branch.
                        category = new Categories
                        {
                            Status = true,
                            Description = request.Description,
                            Icons = request.Icons,
                            Name = request.Name,
                            CLevel = request.CLevel,
                            Logo = request.Logo,
                            Parent = request.Parent,
                            SortOrder = request.SortOrder,
                            IsHot = request.IsHot,
                            IsNew = request.IsNew,
                            IsPopular = request.IsPopular,
                            Url = request.Url
                        };

                        // Storing Add's result in request.Id lets both branches share the response
                        // lines that follow.
                        request.Id = unitOfWork.CategoryRepository.Add(category);
                    }

                    response.Data = request.Id;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Returns the given category together with all of its descendants, found by a recursive
        /// common table expression.
        /// </summary>
        public Response<IList<Categories>> GetCategories(long categoryId)
        {
            Response<IList<Categories>> response = new Response<IList<Categories>>
            {
                Data = null,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    // The anchor picks the row whose Id equals categoryId; the recursive part
                    // keeps adding rows whose parent equals an id already collected. Example: rows
                    // 1 (Parent 0), 2 (Parent 1) and 3 (Parent 2) with categoryId 1 give 1, then
                    // 2, then 3. The final sort is by Parent id, not by depth or SortOrder. An
                    // unknown categoryId yields an empty list with OK.
                    string sql = @"WITH hierarchy AS (SELECT * FROM Categories t WHERE Id = " + categoryId + @" UNION ALL SELECT x.* FROM Categories x INNER JOIN hierarchy y ON y.id = x.parent) SELECT * FROM hierarchy s ORDER BY Parent";
                    response.Data = unitOfWork.CategoryRepository.GetAll(new CommandDefinition(sql)).ToList();
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Returns every field set ordered by SortOrder, each with its fields attached. One query
        /// reads the field sets and one more query per set reads its fields, so n field sets cost n
        /// + 1 queries.
        /// </summary>
        public Response<IList<FieldSetResponse>> GetFieldSets()
        {
            Response<IList<FieldSetResponse>> response = new Response<IList<FieldSetResponse>>
            {
                Data = null,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    string sql = "SELECT * FROM FieldSets ORDER BY SortOrder";

                    // Projected and materialised first because the loop below fills the Fields
                    // property on these very objects.
                    List<FieldSetResponse> list = unitOfWork.FieldSetRepository.GetAll(new CommandDefinition(sql)).Select(o => new FieldSetResponse
                    {
                        Id = o.Id,
                        Name = o.Name,
                        SortOrder = o.SortOrder,
                        Status = o.Status
                    }).ToList();

                    foreach (var fieldSet in list)
                    {
                        // Fields are read without ORDER BY, so their order is whatever the
                        // database returns; SortOrder is copied so callers can sort them.
                        sql = "SELECT * FROM Fields WHERE FieldSetId=" + fieldSet.Id;
                        // DataSource is copied into the response property named DateSource; the
                        // field's Status is not copied.
                        fieldSet.Fields = unitOfWork.FieldRepository.GetAll(new CommandDefinition(sql)).Select(o => new FieldResponse
                        {
                            Id = o.Id,
                            Name = o.Name,
                            DateSource = o.DataSource,
                            DefaultValue = o.DefaultValue,
                            Description = o.Description,
                            IsReadOnly = o.IsReadOnly,
                            IsRequired = o.IsRequired,
                            Label = o.Label,
                            Length = o.Length,
                            ListValues = o.ListValues,
                            Parent = o.Parent,
                            Placeholder = o.Placeholder,
                            RegEx = o.RegEx,
                            SortOrder = o.SortOrder,
                            Type = o.Type,
                            Width = o.Width,
                            IsCounter = o.IsCounter,
                            Max = o.Max,
                            Postfix = o.Postfix,
                            Prefix = o.Prefix,
                            IsDecimal = o.IsDecimal,
                        }).ToList();
                    }

                    response.Data = list;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Returns one field set with its fields. An unknown id is not treated as an error: Data
        /// stays null but the status becomes OK, which differs from the failure path where the
        /// status stays NotFound.
        /// </summary>
        public Response<FieldSetResponse> GetFieldSets(long fieldSetId)
        {
            Response<FieldSetResponse> response = new Response<FieldSetResponse>
            {
                Data = null,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            // Stays null when no row matches, and that null is what the response carries in that
            // case.
            FieldSetResponse fieldSetResponse = null;

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    string sql = @"SELECT * FROM FieldSets WHERE Id=" + fieldSetId;
                    var fieldSet = unitOfWork.FieldSetRepository.Get(new CommandDefinition(sql));
                    if (fieldSet != null)
                    {
                        fieldSetResponse = new FieldSetResponse
                        {
                            Id = fieldSet.Id,
                            Name = fieldSet.Name,
                            SortOrder = fieldSet.SortOrder,
                            Status = fieldSet.Status
                        };

                        // Uses the Id of the loaded row, which equals fieldSetId whenever the row
                        // was found.
                        sql = "SELECT * FROM Fields WHERE FieldSetId=" + fieldSet.Id;
                        fieldSetResponse.Fields = unitOfWork.FieldRepository.GetAll(new CommandDefinition(sql)).Select(o => new FieldResponse
                        {
                            Id = o.Id,
                            Name = o.Name,
                            DateSource = o.DataSource,
                            DefaultValue = o.DefaultValue,
                            Description = o.Description,
                            IsReadOnly = o.IsReadOnly,
                            IsRequired = o.IsRequired,
                            Label = o.Label,
                            Length = o.Length,
                            ListValues = o.ListValues,
                            Parent = o.Parent,
                            Placeholder = o.Placeholder,
                            RegEx = o.RegEx,
                            SortOrder = o.SortOrder,
                            Type = o.Type,
                            Width = o.Width,
                            IsCounter = o.IsCounter,
                            Max = o.Max,
                            Prefix = o.Prefix,
                            Postfix = o.Postfix,
                            IsDecimal = o.IsDecimal
                        }).ToList();
                    }

                    response.Data = fieldSetResponse;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Upserts a field set with its fields and returns the set's id. On update the row is
        /// patched; then, only when the request lists at least one field, every stored field of the
        /// set is deleted and the request's fields are inserted, so the stored fields become
        /// exactly the request's list. A null or empty Fields list leaves existing fields as they
        /// are. On insert, Status is forced to true and fields are added only after the parent
        /// insert yields a positive id.
        /// </summary>
        public Response<long> PostFieldSet(FieldSetRequest request)
        {
            Response<long> response = new Response<long>
            {
                Data = 0,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    FieldSets fieldSets = null;

                    if (request.Id > 0)
                    {
                        string sql = @"SELECT * FROM FieldSets WHERE Id=" + request.Id;
                        fieldSets = unitOfWork.FieldSetRepository.Get(new CommandDefinition(sql));
                        if (fieldSets != null)
                        {
                            fieldSets.Name = request.Name;
                            fieldSets.Status = request.Status;
                            fieldSets.SortOrder = request.SortOrder;
                            unitOfWork.FieldSetRepository.Update(fieldSets);
                        }

                        // This check does not depend on whether the row was found above; with an
                        // unknown id, fields are still deleted and inserted under that id.
                        if (request.Fields != null && request.Fields.Count > 0)
                        {
                            // The delete must come before the inserts; run afterwards, it would
                            // remove the rows the loop has just added.
                            sql = "DELETE FROM Fields WHERE FieldSetId=" + request.Id;
                            unitOfWork.FieldRepository.Execute(new CommandDefinition(sql));

                            foreach (var field in request.Fields)
                            {
                                // Each field is stored with Status true whatever the request says,
                                // and FieldSetId receives the long request id cast to int.
                                var f = new Fields
                                {
                                    FieldSetId = (int)request.Id,
                                    Name = field.Name,
                                    Label = field.Label,
                                    Length = field.Length,
                                    ListValues = field.ListValues,
                                    Parent = field.Parent,
                                    DefaultValue = field.DefaultValue,
                                    Description = field.Description,
                                    RegEx = field.RegEx,
                                    SortOrder = field.SortOrder,
                                    Status = true,
                                    DataSource = field.DataSource,
                                    Type = field.Type,
                                    Width = field.Width,
                                    Placeholder = field.Placeholder,
                                    IsReadOnly = field.IsReadOnly,
                                    IsRequired = field.IsRequired,
                                    IsCounter = field.IsCounter,
                                    Max = field.Max,
                                    Prefix = field.Prefix,
                                    Postfix = field.Postfix,
                                    IsDecimal = field.IsDecimal
                                };
                                unitOfWork.FieldRepository.Add(f);
                            }
                        }
                    }
                    else
                    {
                        fieldSets = new FieldSets
                        {
                            Name = request.Name,
                            Status = true,
                            SortOrder = request.SortOrder
                        };

                        // The id returned here both links the fields below and is returned to the
                        // caller.
                        request.Id = unitOfWork.FieldSetRepository.Add(fieldSets);

                        // Fields are inserted only when the insert returned a positive id and the
                        // request lists fields.
                        if (request.Id > 0 && request.Fields != null)
                        {
                            // An empty Fields list passes the test above but adds nothing; unlike
                            // the update branch, Count is not checked.
                            foreach (var field in request.Fields)
                            {
                                var f = new Fields
                                {
                                    FieldSetId = (int)request.Id,
                                    Name = field.Name,
                                    Label = field.Label,
                                    Length = field.Length,
                                    ListValues = field.ListValues,
                                    Parent = field.Parent,
                                    DefaultValue = field.DefaultValue,
                                    Description = field.Description,
                                    RegEx = field.RegEx,
                                    SortOrder = field.SortOrder,
                                    Status = true,
                                    DataSource = field.DataSource,
                                    Type = field.Type,
                                    Width = field.Width,
                                    Placeholder = field.Placeholder,
                                    IsCounter = field.IsCounter,
                                    IsReadOnly = field.IsReadOnly,
                                    IsRequired = field.IsRequired,
                                    Max = field.Max,
                                    Postfix = field.Postfix,
                                    Prefix = field.Prefix,
                                    IsDecimal = field.IsDecimal
                                };
                                unitOfWork.FieldRepository.Add(f);
                            }
                        }
                    }

                    // request.Id holds either the id sent for update or the one Add returned; a
                    // non-positive Add result is still reported with OK.
                    response.Data = request.Id;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Returns every variant, in no set order since the query has no ORDER BY, each with its
        /// option groups. Option and image lists are stored as single pipe-separated strings and
        /// split apart here.
        /// </summary>
        public Response<IList<VariantResponse>> GetVariants()
        {
            Response<IList<VariantResponse>> response = new Response<IList<VariantResponse>>
            {
                Data = null,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    string sql = "SELECT * FROM Variants";
                    List<VariantResponse> list = unitOfWork.VariantRepository.GetAll(new CommandDefinition(sql)).Select(o => new VariantResponse
                    {
                        Id = o.Id,
                        Name = o.Name,
                        SortOrder = o.SortOrder,
                        Status = o.Status
                    }).ToList();

                    foreach (var variant in list)
                    {
                        sql = "SELECT * FROM VariantOptions WHERE VariantId=" + variant.Id;
                        // Example: Options "S|M|L" becomes ["S", "M", "L"]; a value without a pipe
                        // gives a one-item array, an empty string gives one empty item, and null
                        // stays null through the ?. operator. OptionImages is split the same way.
                        // The option row's own Id and Status are not copied.
                        variant.Options = unitOfWork.VariantOptionsRepository.GetAll(new CommandDefinition(sql)).Select(o => new VariantOptionResponse
                        {
                            Name = o.Name,
                            Options = o.Options?.Split('|'),
                            OptionImages = o.OptionImages?.Split('|'),
                            SortOrder = o.SortOrder
                        }).ToList();
                    }

                    response.Data = list;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Upserts a variant and its option groups on the same scheme as PostFieldSet: patch the
        /// row on update and replace all VariantOptions only when at least one group is sent; on
        /// insert, force Status true and add groups only after a positive id comes back.
        /// </summary>
        public Response<long> PostVariants(VariantRequest request)
        {
            Response<long> response = new Response<long>
            {
                Data = 0,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    Variants variants = null;

                    if (request.Id > 0)
                    {
                        string sql = @"SELECT * FROM Variants WHERE Id=" + request.Id;
                        variants = unitOfWork.VariantRepository.Get(new CommandDefinition(sql));
                        if (variants != null)
                        {
                            variants.Name = request.Name;
                            variants.Status = request.Status;
                            variants.SortOrder = request.SortOrder;
                            unitOfWork.VariantRepository.Update(variants);
                        }

                        // An empty or null Options list skips this block, leaving the stored
                        // option groups untouched.
                        if (request.Options != null && request.Options.Count > 0)
                        {
                            sql = "DELETE FROM VariantOptions WHERE VariantId=" + request.Id;
                            unitOfWork.VariantOptionsRepository.Execute(new CommandDefinition(sql));

                            foreach (var opt in request.Options)
                            {
                                // Options and OptionImages are written as received; GetVariants
                                // splits them on '|', so a value stored here as "S|M" reads back
                                // as two options.
                                VariantOptions option = new VariantOptions
                                {
                                    VariantId = (int)request.Id,
                                    Name = opt.Name,
                                    Options = opt.Options,
                                    OptionImages = opt.OptionImages,
                                    SortOrder = opt.SortOrder,
                                    Status = true
                                };
                                unitOfWork.VariantOptionsRepository.Add(option);
                            }
                        }
                    }
                    else
                    {
                        // Only Status, SortOrder and Name are set before Add; Status is always
                        // true for a new variant.
                        variants = new Variants();
                        variants.Status = true;
                        variants.SortOrder = request.SortOrder;
                        variants.Name = request.Name;
                        request.Id = unitOfWork.VariantRepository.Add(variants);

                        // As in PostFieldSet's insert branch, an empty list passes this test and
                        // simply adds nothing.
                        if (request.Id > 0 && request.Options != null)
                        {
                            foreach (var opt in request.Options)
                            {
                                VariantOptions option = new VariantOptions
                                {
                                    VariantId = (int)request.Id,
                                    Name = opt.Name,
                                    Options = opt.Options,
                                    OptionImages = opt.OptionImages,
                                    SortOrder = opt.SortOrder,
                                    Status = true
                                };
                                unitOfWork.VariantOptionsRepository.Add(option);
                            }
                        }
                    }

                    response.Data = request.Id;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Upserts a named record that ties one category to a list of field sets through
        /// CategoryFieldSetDetails rows. Unlike every other child row written in this class, each
        /// detail keeps the Status sent in the request rather than being forced to true.
        /// </summary>
        public Response<long> PostCategoryFieldSet(CategoryFieldsetRequest request)
        {
            Response<long> response = new Response<long>
            {
                Data = 0,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    CategoryFieldSets category = null;

                    if (request.Id > 0)
                    {
                        string sql = @"SELECT * FROM CategoryFieldSets WHERE Id=" + request.Id;
                        category = unitOfWork.CategoryFieldSetRepository.Get(new CommandDefinition(sql));
                        if (category != null)
                        {
                            category.Name = request.Name;
                            category.Status = request.Status;
                            // CategoryId is overwritten too, so an update can move the whole
                            // record to another category.
                            category.CategoryId = request.CategoryId;
                            unitOfWork.CategoryFieldSetRepository.Update(category);
                        }

                        // Detail rows are replaced only when at least one field set is listed; an
                        // empty list keeps the old links.
                        if (request.FieldSets != null && request.FieldSets.Count > 0)
                        {
                            sql = "DELETE FROM CategoryFieldSetDetails WHERE CategoryFieldSetId=" + request.Id;
                            unitOfWork.CategoryFieldSetDetailRepository.Execute(new CommandDefinition(sql));

                            foreach (var fieldset in request.FieldSets)
                            {
                                // CategoryFieldSetId takes the long id directly, with no cast to
                                // int as in the Fields and VariantOptions rows.
                                var c = new CategoryFieldSetDetails
                                {
                                    CategoryFieldSetId = request.Id,
                                    FieldsetId = fieldset.FieldsetId,
                                    Status = fieldset.Status,
                                    SortOrder = fieldset.SortOrder
                                };
                                unitOfWork.CategoryFieldSetDetailRepository.Add(c);
                            }
                        }
                    }
                    else
                    {
                        category = new CategoryFieldSets
                        {
                            Status = true,
                            Name = request.Name,
                            CategoryId = request.CategoryId
                        };

                        request.Id = unitOfWork.CategoryFieldSetRepository.Add(category);

                        // The new record gets detail rows only when Add returned a positive id;
                        // each listed field set becomes one row.
                        if (request.Id > 0 && request.FieldSets != null)
                        {
                            foreach (var fieldset in request.FieldSets)
                            {
                                var c = new CategoryFieldSetDetails
                                {
                                    CategoryFieldSetId = request.Id,
                                    FieldsetId = fieldset.FieldsetId,
                                    Status = fieldset.Status,
                                    SortOrder = fieldset.SortOrder
                                };
                                unitOfWork.CategoryFieldSetDetailRepository.Add(c);
                            }
                        }
                    }

                    response.Data = request.Id;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Lists every category-field-set record with its category name and the field set
        /// references attached to it.
        /// </summary>
        public Response<IList<CategoryFieldSetResponse>> GetCategoryFieldSets()
        {
            Response<IList<CategoryFieldSetResponse>> response = new Response<IList<CategoryFieldSetResponse>>
            {
                Data = null,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    // The INNER JOIN drops any record whose CategoryId has no row in Categories;
                    // ctg.Name is aliased to Category so it maps onto the response property of
                    // that name.
                    string sql = @"select CFS.*, ctg.Name AS Category from CategoryFieldSets AS cfs INNER JOIN Categories AS ctg ON cfs.CategoryId = ctg.Id";

                    // GetCustomList already produces CategoryFieldSetResponse objects; the Select
                    // copies five properties into fresh ones, dropping anything else the query
                    // filled.
                    List<CategoryFieldSetResponse> list = unitOfWork.GetCustomList<CategoryFieldSetResponse>(new CommandDefinition(sql)).Select(o => new CategoryFieldSetResponse
                    {
                        Id = o.Id,
                        Name = o.Name,
                        Status = o.Status,
                        CategoryId = o.CategoryId,
                        Category = o.Category
                    }).ToList();

                    foreach (var category in list)
                    {
                        sql = "SELECT * FROM CategoryFieldSetDetails WHERE CategoryFieldSetId=" + category.Id;
                        category.FieldSets = unitOfWork.CategoryFieldSetDetailRepository.GetAll(new CommandDefinition(sql)).Select(o => new FieldSetResponse
                        {
                            Id = o.FieldsetId,
                            Status = o.Status,
                            SortOrder = o.SortOrder
                        }).ToList();
                    }

                    response.Data = list;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Returns the full field sets, with their fields, that are linked to a category through
        /// any of its records; GetCategoryGroups calls it once per member category.
        /// </summary>
        public Response<IList<FieldSetResponse>> GetCategoryFieldSets(long categoryId)
        {
            Response<IList<FieldSetResponse>> response = new Response<IList<FieldSetResponse>>
            {
                Data = null,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    // Resolves from the inside out: the category's records, then the field set ids
                    // in their details, then the field sets. Example: category 4 with records 10
                    // and 11 whose details name field sets 2, 5 and 2 yields field sets 2 and 5,
                    // each once, because IN matches a row once however often its id appears. No
                    // ORDER BY is applied.
                    string sql = "SELECT * FROM FieldSets WHERE Id IN (SELECT FieldSetId FROM CategoryFieldSetDetails WHERE CategoryFieldSetId IN (SELECT Id FROM CategoryFieldSets WHERE CategoryId = " + categoryId + "))";

                    List<FieldSetResponse> list = unitOfWork.GetCustomList<FieldSetResponse>(new CommandDefinition(sql)).Select(o => new FieldSetResponse
                    {
                        Id = o.Id,
                        Name = o.Name,
                        Status = o.Status,
                        SortOrder = o.SortOrder
                    }).ToList();

                    foreach (var fieldSet in list)
                    {
                        sql = "SELECT * FROM Fields WHERE FieldSetId=" + fieldSet.Id;
                        // One fields query per field set, again without ordering; DataSource lands
                        // in DateSource and Status is not copied.
                        List<FieldResponse> fieldList = unitOfWork.FieldRepository.GetAll(new CommandDefinition(sql)).Select(o => new FieldResponse
                        {
                            Id = o.Id,
                            DateSource = o.DataSource,
                            Description = o.Description,
                            SortOrder = o.SortOrder,
                            DefaultValue = o.DefaultValue,
                            IsReadOnly = o.IsReadOnly,
                            IsRequired = o.IsRequired,
                            Label = o.Label,
                            Length = o.Length,
                            Width = o.Width,
                            ListValues = o.ListValues,
                            Name = o.Name,
                            Parent = o.Parent,
                            Placeholder = o.Placeholder,
                            RegEx = o.RegEx,
                            Type = o.Type,
                            IsCounter = o.IsCounter,
                            Max = o.Max,
                            Postfix = o.Postfix,
                            Prefix = o.Prefix,
                            IsDecimal = o.IsDecimal
                        }).ToList();

                        fieldSet.Fields = fieldList;
                    }

                    response.Data = list;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Upserts a category group and its member categories. The update branch patches name,
        /// status, description, logo and sort order, then rebuilds CategoryGroupDetails only when
        /// the request lists categories; the insert branch forces Status true. Every member row is
        /// stored with Status true.
        /// </summary>
        public Response<long> PostCategoryGroup(CategoryGroupRequest request)
        {
            Response<long> response = new Response<long>
            {
                Data = 0,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    CategoryGroups category = null;

                    if (request.Id > 0)
                    {
                        string sql = @"SELECT * FROM CategoryGroups WHERE Id=" + request.Id;
                        category = unitOfWork.CategoryGroupRepository.Get(new CommandDefinition(sql));
                        if (category != null)
                        {
                            category.Name = request.Name;
                            category.Status = request.Status;
                            category.Description = request.Description;
                            category.Logo = request.Logo;
                            category.SortOrder = request.SortOrder;
                            unitOfWork.CategoryGroupRepository.Update(category);
                        }

                        if (request.Categories != null && request.Categories.Count > 0)
                        {
                            // Clears the group's current members so the loop leaves exactly the
                            // request's categories; listing a category twice inserts it twice, as
                            // nothing removes duplicates.
                            sql = "DELETE FROM CategoryGroupDetails WHERE CategoryGroupId=" + request.Id;
                            unitOfWork.CategoryFieldSetDetailRepository.Execute(new CommandDefinition(sql));

                            foreach (var catGroup in request.Categories)
                            {
                                var c = new CategoryGroupDetails
                                {
                                    CategoryGroupId = request.Id,
                                    CategoryId = catGroup.CategoryId,
                                    Status = true,
                                    SortOrder = catGroup.SortOrder
                                };
                                unitOfWork.CategoryGroupDetailRepository.Add(c);
                            }
                        }
                    }
                    else
                    {
                        category = new CategoryGroups
                        {
                            Status = true,
                            Name = request.Name,
                            Description = request.Description,
                            Logo = request.Logo,
                            SortOrder = request.SortOrder
                        };

                        request.Id = unitOfWork.CategoryGroupRepository.Add(category);

                        // Members are added to a new group only when Add returned a positive id.
                        if (request.Id > 0 && request.Categories != null)
                        {
                            foreach (var catGroup in request.Categories)
                            {
                                var c = new CategoryGroupDetails
                                {
                                    CategoryGroupId = request.Id,
                                    CategoryId = catGroup.CategoryId,
                                    Status = true,
                                    SortOrder = catGroup.SortOrder
                                };
                                unitOfWork.CategoryGroupDetailRepository.Add(c);
                            }
                        }
                    }

                    response.Data = request.Id;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Builds the full browsing tree: groups ordered by SortOrder, their member categories
        /// ordered by each category's SortOrder, and each member with its field sets and their
        /// fields. Queries add up to one for the groups, one per group for members, and per member
        /// one plus one per linked field set through GetCategoryFieldSets.
        /// </summary>
        public Response<IList<CategoryGroupResponse>> GetCategoryGroups(string webRootPath)
        {
            Response<IList<CategoryGroupResponse>> response = new Response<IList<CategoryGroupResponse>>
            {
                Data = null,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    string sql = "SELECT * FROM CategoryGroups ORDER BY SortOrder";

                    // RelativeUrl keeps only the file name of the stored Logo path and puts it
                    // under /wwwroot/CATEGORY_IMAGES/. Example: Logo
                    // "uploads/CATEGORY_IMAGES/red.png" gives "/wwwroot/CATEGORY_IMAGES/red.png".
                    // A null Logo makes GetFileName return null, and concatenating null leaves
                    // just the folder prefix.
                    List<CategoryGroupResponse> list = unitOfWork.CategoryGroupRepository.GetAll(new CommandDefinition(sql)).Select(o => new CategoryGroupResponse
                    {
                        Id = o.Id,
                        Name = o.Name,
                        Status = o.Status,
                        Description = o.Description,
                        Logo = o.Logo,
                        RelativeUrl = "/wwwroot/CATEGORY_IMAGES/" + System.IO.Path.GetFileName(o.Logo),
                        SortOrder = o.SortOrder
                    }).ToList();

                    foreach (var grp in list)
                    {
                        // ctg.Name is aliased to Category and ctg.Logo to Logo so the category's
                        // own name and image fill each member; members whose category row is
                        // missing are dropped by the INNER JOIN.
                        sql = "SELECT cgd.*, ctg.Name AS Category, ctg.Logo AS Logo, ctg.Parent, ctg.CLevel FROM CategoryGroupDetails cgd INNER JOIN Categories ctg ON cgd.CategoryId = ctg.Id WHERE CategoryGroupId=" + grp.Id + " ORDER BY ctg.SortOrder";
                        // Member RelativeUrl values are built the same way as the group's, from
                        // the category's logo file name.
                        grp.Categories = unitOfWork.GetCustomList<CategoryGroupDetailResponse>(new CommandDefinition(sql)).Select(o => new CategoryGroupDetailResponse
                        {
                            Category = o.Category,
                            CategoryId = o.CategoryId,
                            SortOrder = o.SortOrder,
                            RelativeUrl = "/wwwroot/CATEGORY_IMAGES/" + System.IO.Path.GetFileName(o.Logo),
                            Logo = o.Logo,
                            CLevel = o.CLevel,
                            Parent = o.Parent
                        }).ToList();
                        foreach (var category in grp.Categories)
                        {
                            // Calls the public GetCategoryFieldSets, which opens its own
                            // UnitOfWork on the same connection while this one is still open and
                            // catches its own errors: a failure there leaves this member's
                            // FieldSets null while the group listing still finishes with OK.
                            category.FieldSets = this.GetCategoryFieldSets(category.CategoryId).Data;
                        }
                    }

                    response.Data = list;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Upserts a record linking one category to a set of variants, mirroring
        /// PostCategoryFieldSet except that link rows are always stored with Status true. On update
        /// CategoryId can change, and CategoryVariantOptions are replaced only when at least one
        /// option is listed.
        /// </summary>
        public Response<long> PostCategoryVariants(CategoryVariantRequest request)
        {
            Response<long> response = new Response<long>
            {
                Data = 0,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    CategoryVariants category = null;

                    if (request.Id > 0)
                    {
                        string sql = @"SELECT * FROM CategoryVariants WHERE Id=" + request.Id;
                        category = unitOfWork.CategoryVariantRepository.Get(new CommandDefinition(sql));
                        if (category != null)
                        {
                            category.Name = request.Name;
                            category.Status = request.Status;
                            category.CategoryId = request.CategoryId;
                            unitOfWork.CategoryVariantRepository.Update(category);
                        }

                        if (request.Options != null && request.Options.Count > 0)
                        {
                            // Removes the previous variant links before re-adding the listed ones,
                            // so after the loop the stored links equal the request's Options.
                            sql = "DELETE FROM CategoryVariantOptions WHERE CategoryVariantId=" + request.Id;
                            unitOfWork.CategoryFieldSetDetailRepository.Execute(new CommandDefinition(sql));

                            foreach (var option in request.Options)
                            {
                                var c = new CategoryVariantOptions
                                {
                                    CategoryVariantId = request.Id,
                                    VariantId = option.VariantId,
                                    Status = true,
                                    SortOrder = option.SortOrder
                                };
                                unitOfWork.CategoryVariantOptionRepository.Add(c);
                            }
                        }
                    }
                    else
                    {
                        category = new CategoryVariants
                        {
                            Status = true,
                            Name = request.Name,
                            CategoryId = request.CategoryId
                        };

                        request.Id = unitOfWork.CategoryVariantRepository.Add(category);

                        // A new record receives its variant links only after Add returns a
                        // positive id; an empty list adds none.
                        if (request.Id > 0 && request.Options != null)
                        {
                            foreach (var option in request.Options)
                            {
                                var c = new CategoryVariantOptions
                                {
                                    CategoryVariantId = request.Id,
                                    VariantId = option.VariantId,
                                    Status = true,
                                    SortOrder = option.SortOrder
                                };
                                unitOfWork.CategoryVariantOptionRepository.Add(c);
                            }
                        }
                    }

                    response.Data = request.Id;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Lists every category-variant record with the category name joined in, plus its variant
        /// links; records whose category is missing are dropped by the INNER JOIN.
        /// </summary>
        public Response<IList<CategoryVariantResponse>> GetCategoryVariants()
        {
            Response<IList<CategoryVariantResponse>> response = new Response<IList<CategoryVariantResponse>>
            {
                Data = null,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    string sql = @"select cvs.*, ctg.Name AS Category from CategoryVariants AS cvs INNER JOIN Categories AS ctg ON cvs.CategoryId = ctg.Id";

                    List<CategoryVariantResponse> list = unitOfWork.GetCustomList<CategoryVariantResponse>(new CommandDefinition(sql)).Select(o => new CategoryVariantResponse
                    {
                        Id = o.Id,
                        Name = o.Name,
                        Status = o.Status,
                        CategoryId = o.CategoryId,
                        Category = o.Category
                    }).ToList();

                    foreach (var category in list)
                    {
                        sql = "SELECT * FROM CategoryVariantOptions WHERE CategoryVariantId=" + category.Id;
                        // Links come back as CategoryVariantOptionRequest objects holding only
                        // ids, Status and SortOrder; variant names and option values are not
                        // included and are read through GetVariants by VariantId.
                        category.Options = unitOfWork.CategoryVariantOptionRepository.GetAll(new CommandDefinition(sql)).Select(o => new CategoryVariantOptionRequest
                        {
                            CategoryVariantId = o.CategoryVariantId,
                            VariantId = o.VariantId,
                            Status = o.Status,
                            SortOrder = o.SortOrder
                        }).ToList();
                    }

                    response.Data = list;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Upserts a product and its three child lists: images, specification values and related
        /// products. The product's Status comes from the request on both insert and update. On
        /// update each child list is replaced independently and only when it has at least one item,
        /// so sending just images leaves specifications and related products untouched. On insert,
        /// children are added only when the product insert returns a positive id.
        /// </summary>
        public Response<long> PostProducts(ProductRequest request)
        {
            Response<long> response = new Response<long>
            {
                Data = 0,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    Products product = null;

                    if (request.Id > 0)
                    {
                        string sql = @"SELECT * FROM Products WHERE Id=" + request.Id;
                        product = unitOfWork.ProductRepository.Get(new CommandDefinition(sql));
                        if (product != null)
                        {
                            product.Name = request.Name;
                            product.Status = request.Status;
                            product.CategoryId = request.CategoryId;
                            product.Description = request.Description;
                            product.Highlights = request.Highlights;
                            product.Tags = request.Tags;
                            product.InsideBox = request.InsideBox;
                            product.Type = request.Type;
                            product.Cost = request.Cost;
                            product.SalesPrice = request.SalesPrice;
                            product.Weight = request.Weight;
                            product.WeightUOM = request.WeightUOM;
                            product.Length = request.Length;
                            product.Width = request.Width;
                            product.Height = request.Height;
                            product.VolumeUOM = request.VolumeUOM;
                            product.Warranty = request.Warranty;
                            product.WarrantyPolicy = request.WarrantyPolicy;
                            product.WarrantyPeriod = request.WarrantyPeriod;
                            product.WarrantyType = request.WarrantyType;
                            // Every column listed above is overwritten, so a property the request
                            // leaves unset writes its default, null or zero, over the stored
                            // value.
                            unitOfWork.ProductRepository.Update(product);
                        }

                        // Images are replaced wholesale: all of the product's rows are deleted,
                        // then the request's list is inserted with Status true and the given
                        // SortOrder and ContentType.
                        if (request.MediaInfos != null && request.MediaInfos.Count > 0)
                        {
                            sql = "DELETE FROM ProductImages WHERE ProductId=" + request.Id;
                            unitOfWork.ProductImageRepository.Execute(new CommandDefinition(sql));

                            foreach (var prodInfo in request.MediaInfos)
                            {
                                var c = new ProductImages
                                {
                                    ProductId = request.Id,
                                    MediaInfo = prodInfo.MediaInfo,
                                    SortOrder = prodInfo.SortOrder,
                                    Status = true,
                                    ContentType = prodInfo.ContentType
                                };
                                unitOfWork.ProductImageRepository.Add(c);
                            }
                        }

                        // Specifications hold one row per field value keyed by FieldSetId and
                        // FieldId; duplicates in the request become duplicate rows.
                        if (request.Specifications != null && request.Specifications.Count > 0)
                        {
                            sql = "DELETE FROM ProductSpecifications WHERE ProductId=" + request.Id;
                            unitOfWork.ProductSpecificationRepository.Execute(new CommandDefinition(sql));

                            foreach (var spec in request.Specifications)
                            {
                                var c = new ProductSpecifications
                                {
                                    ProductId = request.Id,
                                    FieldValue = spec.FieldValue,
                                    FieldSetId = spec.FieldSetId,
                                    FieldId = spec.FieldId,
                                    Status = true
                                };
                                unitOfWork.ProductSpecificationRepository.Add(c);
                            }
                        }

                        // Related products are stored as given pairs of ids, with no lookup of
                        // RelatedProductId, and each row gets Status true.
                        if (request.RelatedProducts != null && request.RelatedProducts.Count > 0)
                        {
                            sql = "DELETE FROM RelatedProducts WHERE ProductId=" + request.Id;
                            unitOfWork.RelatedProductRepository.Execute(new CommandDefinition(sql));

                            foreach (var items in request.RelatedProducts)
                            {
                                var c = new RelatedProducts
                                {
                                    ProductId = request.Id,
                                    RelatedProductId = items.RelatedProductId,
                                    SortOrder = items.SortOrder,
                                    Status = true
                                };
                                unitOfWork.RelatedProductRepository.Add(c);
                            }
                        }
                    }
                    else
                    {
                        // Status is copied from the request here, so a product can be created with
                        // Status false, unlike categories, field sets and variants.
                        product = new Products
                        {
                            Name = request.Name,
                            Status = request.Status,
                            CategoryId = request.CategoryId,
                            Description = request.Description,
                            Highlights = request.Highlights,
                            Tags = request.Tags,
                            InsideBox = request.InsideBox,
                            Type = request.Type,
                            Cost = request.Cost,
                            SalesPrice = request.SalesPrice,
                            Weight = request.Weight,
                            WeightUOM = request.WeightUOM,
                            Length = request.Length,
                            Width = request.Width,
                            Height = request.Height,
                            VolumeUOM = request.VolumeUOM,
                            Warranty = request.Warranty,
                            WarrantyPolicy = request.WarrantyPolicy,
                            WarrantyPeriod = request.WarrantyPeriod,
                            WarrantyType = request.WarrantyType
                        };

                        request.Id = unitOfWork.ProductRepository.Add(product);

                        // A non-positive id from Add skips all child inserts, leaving a product
                        // with no images, specifications or related products; that id is still
                        // returned with OK.
                        if (request.Id > 0)
                        {
                            if (request.MediaInfos != null && request.MediaInfos.Count > 0)
                            {
                                foreach (var medInfo in request.MediaInfos)
                                {
                                    var c = new ProductImages
                                    {
                                        ProductId = request.Id,
                                        MediaInfo = medInfo.MediaInfo,
                                        SortOrder = medInfo.SortOrder,
                                        ContentType = medInfo.ContentType,
                                        Status = true
                                    };
                                    unitOfWork.ProductImageRepository.Add(c);
                                }
                            }

                            if (request.Specifications != null && request.Specifications.Count > 0)
                            {
                                foreach (var spec in request.Specifications)
                                {
                                    var c = new ProductSpecifications
                                    {
                                        ProductId = request.Id,
                                        FieldValue = spec.FieldValue,
                                        FieldSetId = spec.FieldSetId,
                                        FieldId = spec.FieldId,
                                        Status = true
                                    };
                                    unitOfWork.ProductSpecificationRepository.Add(c);
                                }
                            }

                            if (request.RelatedProducts != null && request.RelatedProducts.Count > 0)
                            {
                                foreach (var items in request.RelatedProducts)
                                {
                                    var c = new RelatedProducts
                                    {
                                        ProductId = request.Id,
                                        RelatedProductId = items.RelatedProductId,
                                        SortOrder = items.SortOrder,
                                        Status = true
                                    };
                                    unitOfWork.RelatedProductRepository.Add(c);
                                }
                            }
                        }
                    }

                    response.Data = request.Id;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }

        /// <summary>
        /// Returns every product whose CategoryId matches a category, with the category name joined
        /// in and its images, specifications, related products and split tags attached. Each
        /// product costs three extra queries, so n products run 3n + 1 queries in total.
        /// </summary>
        public Response<IList<ProductResponse>> GetProducts()
        {
            Response<IList<ProductResponse>> response = new Response<IList<ProductResponse>>
            {
                Data = null,
                StatusCode = System.Net.HttpStatusCode.NotFound
            };

            try
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    string sql = @"SELECT prod.*, ctg.Name AS Category FROM Products prod INNER JOIN Categories ctg ON prod.CategoryId = ctg.Id";

                    // No projection here: GetCustomList fills ProductResponse straight from the
                    // joined columns, including the raw Tags string split below.
                    List<ProductResponse> list = unitOfWork.GetCustomList<ProductResponse>(new CommandDefinition(sql)).ToList();

                    foreach (var p in list)
                    {
                        sql = "SELECT * FROM ProductImages WHERE ProductId=" + p.Id;
                        // Child rows are mapped into the request types, copying their ids and
                        // stored Status; none of the three child queries applies an ORDER BY.
                        p.MediaInfos = unitOfWork.ProductImageRepository.GetAll(new CommandDefinition(sql)).Select(o => new ProductImageRequest
                        {
                            Id = o.Id,
                            ContentType = o.ContentType,
                            MediaInfo = o.MediaInfo,
                            ProductId = o.ProductId,
                            SortOrder = o.SortOrder,
                            Status = o.Status
                        }).ToList();

                        sql = "SELECT * FROM ProductSpecifications WHERE ProductId=" + p.Id;
                        p.Specifications = unitOfWork.ProductSpecificationRepository.GetAll(new CommandDefinition(sql)).Select(o => new ProductSpecificationRequest
                        {
                            Id = o.Id,
                            FieldId = o.FieldId,
                            FieldSetId = o.FieldSetId,
                            ProductId = o.ProductId,
                            FieldValue = o.FieldValue,
                            Status = o.Status
                        }).ToList();

                        sql = "SELECT * FROM RelatedProducts WHERE ProductId=" + p.Id;
                        p.RelatedProducts = unitOfWork.RelatedProductRepository.GetAll(new CommandDefinition(sql)).Select(o => new RelatedProductRequest
                        {
                            Id = o.Id,
                            RelatedProductId = o.RelatedProductId,
                            SortOrder = o.SortOrder,
                            ProductId = o.ProductId,
                            Status = o.Status
                        }).ToList();

                        // For example, "new|sale" becomes ["new", "sale"]. A null Tags value gives
                        // null ProductTags.
                        p.ProductTags = p.Tags?.Split('|').ToList();
                    }

                    response.Data = list;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            catch (Exception err)
            {
                _logger.Error(err);
            }

            return response;
        }
    }
}
