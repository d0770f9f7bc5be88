-- Tables of the SQL Server Compact stand-in's database file (SQLite), with Compact's type names.
create table if not exists Topic (ID integer primary key autoincrement, Title nvarchar(200), Posts int, FirstPostUser nvarchar(50), FirstPostUserID int, FirstPostTime datetime, LastPostUser nvarchar(50), LastPostUserID int, LastPostTime datetime, Views int);
create table if not exists TopicPost (ID integer primary key autoincrement, Title nvarchar(200), Content ntext, Floor int, PostUser nvarchar(50), PostUserID int, PostTime datetime, TopicID int);
create table if not exists Product (code nvarchar(50) primary key, name nvarchar(100));
create table if not exists Customer (id uniqueidentifier primary key, code nvarchar(50), name nvarchar(100), city nvarchar(100), deletionmark bit, relatedduration int);
create table if not exists Orders (orderid uniqueidentifier primary key, orderno nvarchar(50), orderdate datetime, customer uniqueidentifier, agent uniqueidentifier, remark nvarchar(200), amount numeric(18,2), createdby nvarchar(50), createddatetime datetime);
create table if not exists OrderItem (itemid uniqueidentifier primary key, orderid uniqueidentifier, product nvarchar(50), quantity numeric(18,2), price numeric(18,2), amount numeric(18,2));
create index if not exists IX_OrderItem_orderid on OrderItem (orderid);
create table if not exists ItemDetail (detailid uniqueidentifier primary key, orderitem uniqueidentifier, remark nvarchar(200));
create index if not exists IX_ItemDetail_orderitem on ItemDetail (orderitem);
