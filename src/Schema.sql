CREATE TABLE Appointments (
    Id INTEGER PRIMARY KEY,
    PatientId BIGINT,
    PhysicianId BIGINT,
    Status NVARCHAR(4000),
    AppointmentAt DATETIME,
    Instructions NVARCHAR(4000),
    CreatedBy NVARCHAR(4000),
    CreatedOn DATETIME,
    ModifiedBy NVARCHAR(4000),
    ModifiedOn DATETIME
);

CREATE TABLE BlogPosts (
    Id INTEGER PRIMARY KEY,
    CategoryGroupId BIGINT,
    Title NVARCHAR(4000),
    Status BIT,
    Author NVARCHAR(4000),
    IsPublished BIT,
    ContentDetail NVARCHAR(4000),
    Link NVARCHAR(4000),
    Tags NVARCHAR(4000),
    SortOrder INT,
    BackgroundImage NVARCHAR(4000),
    PostDate DATETIME,
    CreatedBy NVARCHAR(4000),
    CreatedOn DATETIME,
    ModifiedBy NVARCHAR(4000),
    ModifiedOn DATETIME
);

CREATE TABLE Categories (
    Id INTEGER PRIMARY KEY,
    Name NVARCHAR(4000),
    Status BIT,
    Description NVARCHAR(4000),
    Icons NVARCHAR(4000),
    CLevel INT,
    Logo NVARCHAR(4000),
    Parent BIGINT,
    SortOrder INT,
    IsHot BIT,
    IsNew BIT,
    IsPopular BIT,
    Url NVARCHAR(4000)
);

CREATE TABLE CategoryFieldSetDetails (
    Id INTEGER PRIMARY KEY,
    CategoryFieldSetId BIGINT,
    FieldsetId BIGINT,
    Status BIT,
    SortOrder INT
);

CREATE TABLE CategoryFieldSets (
    Id INTEGER PRIMARY KEY,
    CategoryId BIGINT,
    Name NVARCHAR(4000),
    Status BIT
);

CREATE TABLE CategoryGroupDetails (
    Id INTEGER PRIMARY KEY,
    CategoryGroupId BIGINT,
    CategoryId BIGINT,
    Status BIT,
    SortOrder INT
);

CREATE TABLE CategoryGroups (
    Id INTEGER PRIMARY KEY,
    Name NVARCHAR(4000),
    Status BIT,
    Description NVARCHAR(4000),
    Logo NVARCHAR(4000),
    SortOrder INT
);

CREATE TABLE CategoryVariantOptions (
    Id INTEGER PRIMARY KEY,
    CategoryVariantId BIGINT,
    VariantId BIGINT,
    Status BIT,
    SortOrder INT
);

CREATE TABLE CategoryVariants (
    Id INTEGER PRIMARY KEY,
    CategoryId BIGINT,
    Name NVARCHAR(4000),
    Status BIT
);

CREATE TABLE Contacts (
    Id INTEGER PRIMARY KEY,
    EntityId BIGINT,
    Name NVARCHAR(4000),
    Status BIT,
    Gender NVARCHAR(4000),
    Mobile NVARCHAR(4000),
    Designation NVARCHAR(4000),
    Email NVARCHAR(4000),
    Phone NVARCHAR(4000),
    Address NVARCHAR(4000),
    DOB DATETIME,
    Country NVARCHAR(4000),
    City NVARCHAR(4000),
    State NVARCHAR(4000),
    ZipCode NVARCHAR(4000),
    CreatedBy NVARCHAR(4000),
    CreatedOn DATETIME,
    ModifiedBy NVARCHAR(4000),
    ModifiedOn DATETIME
);

CREATE TABLE Customers (
    Id INTEGER PRIMARY KEY,
    FirstName NVARCHAR(4000),
    LastName NVARCHAR(4000),
    EmailAddress NVARCHAR(4000),
    PhoneNumber NVARCHAR(4000),
    Password NVARCHAR(4000),
    PasswordSalt NVARCHAR(4000),
    BirthDate DATETIME,
    StreetAddress NVARCHAR(4000),
    Landmark NVARCHAR(4000),
    City NVARCHAR(4000),
    State NVARCHAR(4000),
    Country NVARCHAR(4000),
    PostalCode NVARCHAR(4000),
    Status BIT,
    CreatedBy NVARCHAR(4000),
    CreatedOn DATETIME,
    ModifiedBy NVARCHAR(4000),
    ModifiedOn DATETIME
);

CREATE TABLE Estimates (
    Id INTEGER PRIMARY KEY,
    UserId NVARCHAR(4000),
    CategoryGroupId BIGINT,
    PlanName NVARCHAR(4000),
    PlanPrice DECIMAL(18,2),
    SelectedOptions NVARCHAR(4000),
    Question1 NVARCHAR(4000),
    Question2 NVARCHAR(4000),
    Question3 NVARCHAR(4000),
    Question4 NVARCHAR(4000),
    Question5 NVARCHAR(4000),
    Question6 NVARCHAR(4000),
    Question7 NVARCHAR(4000),
    Question8 NVARCHAR(4000),
    Question1Document NVARCHAR(4000),
    Question2Document NVARCHAR(4000),
    StreetAddress NVARCHAR(4000),
    Landmark NVARCHAR(4000),
    City NVARCHAR(4000),
    State NVARCHAR(4000),
    Country NVARCHAR(4000),
    PostalCode NVARCHAR(4000),
    EstimateStatus NVARCHAR(4000),
    Status BIT,
    CreatedBy NVARCHAR(4000),
    CreatedOn DATETIME,
    ModifiedBy NVARCHAR(4000),
    ModifiedOn DATETIME
);

CREATE TABLE FieldSets (
    Id INTEGER PRIMARY KEY,
    Name NVARCHAR(4000),
    Status BIT,
    SortOrder INT
);

CREATE TABLE Fields (
    Id INTEGER PRIMARY KEY,
    FieldSetId INT,
    Name NVARCHAR(4000),
    Label NVARCHAR(4000),
    Type NVARCHAR(4000),
    Length INT,
    Width INT,
    ListValues NVARCHAR(4000),
    Parent BIGINT,
    DefaultValue NVARCHAR(4000),
    Description NVARCHAR(4000),
    RegEx NVARCHAR(4000),
    DataSource NVARCHAR(4000),
    Placeholder NVARCHAR(4000),
    IsReadOnly BIT,
    IsRequired BIT,
    IsCounter BIT,
    Max INT,
    Prefix NVARCHAR(4000),
    Postfix NVARCHAR(4000),
    IsDecimal BIT,
    SortOrder INT,
    Status BIT
);

CREATE TABLE Libraries (
    Id INTEGER PRIMARY KEY,
    Entity NVARCHAR(4000),
    Name NVARCHAR(4000),
    Status BIT,
    Logo NVARCHAR(4000),
    Type NVARCHAR(4000),
    Email NVARCHAR(4000),
    Phone NVARCHAR(4000),
    Level INT,
    ParentId1 BIGINT,
    ParentId2 BIGINT,
    ParentId3 BIGINT,
    ParentId4 BIGINT,
    ParentId5 BIGINT,
    Strength INT,
    CreatedBy NVARCHAR(4000),
    CreatedOn DATETIME,
    ModifiedBy NVARCHAR(4000),
    ModifiedOn DATETIME
);

CREATE TABLE Menus (
    Id INTEGER PRIMARY KEY,
    Name NVARCHAR(4000),
    Status BIT
);

CREATE TABLE ProductImages (
    Id INTEGER PRIMARY KEY,
    ProductId BIGINT,
    MediaInfo NVARCHAR(4000),
    ContentType NVARCHAR(4000),
    SortOrder INT,
    Status BIT
);

CREATE TABLE ProductSpecifications (
    Id INTEGER PRIMARY KEY,
    ProductId BIGINT,
    FieldSetId BIGINT,
    FieldId BIGINT,
    FieldValue NVARCHAR(4000),
    Status BIT
);

CREATE TABLE Products (
    Id INTEGER PRIMARY KEY,
    CategoryId BIGINT,
    Name NVARCHAR(4000),
    Status BIT,
    Description NVARCHAR(4000),
    Highlights NVARCHAR(4000),
    Tags NVARCHAR(4000),
    InsideBox NVARCHAR(4000),
    Type NVARCHAR(4000),
    Cost DECIMAL(18,2),
    SalesPrice DECIMAL(18,2),
    Weight DECIMAL(18,2),
    WeightUOM NVARCHAR(4000),
    Length DECIMAL(18,2),
    Width DECIMAL(18,2),
    Height DECIMAL(18,2),
    VolumeUOM NVARCHAR(4000),
    Warranty NVARCHAR(4000),
    WarrantyPolicy NVARCHAR(4000),
    WarrantyPeriod NVARCHAR(4000),
    WarrantyType NVARCHAR(4000)
);

CREATE TABLE RelatedProducts (
    Id INTEGER PRIMARY KEY,
    ProductId BIGINT,
    RelatedProductId BIGINT,
    SortOrder INT,
    Status BIT
);

CREATE TABLE RolePermissions (
    Id INTEGER PRIMARY KEY,
    RoleId INT,
    MenuId BIGINT,
    Status BIT,
    AllowView BIT,
    AllowNew BIT,
    AllowUpdate BIT,
    AllowDelete BIT,
    CreatedBy NVARCHAR(4000),
    CreatedOn DATETIME,
    ModifiedBy NVARCHAR(4000),
    ModifiedOn DATETIME
);

CREATE TABLE Roles (
    Id INTEGER PRIMARY KEY,
    Name NVARCHAR(4000),
    Status BIT,
    CreatedBy NVARCHAR(4000),
    CreatedOn DATETIME,
    ModifiedBy NVARCHAR(4000),
    ModifiedOn DATETIME
);

CREATE TABLE Users (
    Id INTEGER PRIMARY KEY,
    LoginId NVARCHAR(4000),
    Name NVARCHAR(4000),
    Password NVARCHAR(4000),
    PasswordSalt NVARCHAR(4000),
    RoleId INT,
    Avatar NVARCHAR(4000),
    CreatedBy NVARCHAR(4000),
    CreatedOn DATETIME,
    ModifiedBy NVARCHAR(4000),
    ModifiedOn DATETIME
);

CREATE TABLE VariantOptions (
    Id INTEGER PRIMARY KEY,
    VariantId INT,
    Name NVARCHAR(4000),
    Options NVARCHAR(4000),
    OptionImages NVARCHAR(4000),
    SortOrder INT,
    Status BIT
);

CREATE TABLE Variants (
    Id INTEGER PRIMARY KEY,
    Name NVARCHAR(4000),
    Status BIT,
    SortOrder INT
);
