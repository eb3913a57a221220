-- The MyBlog database: table match, read by every page and by Process.ashx.
-- Row 5 holds the text that Process.ashx's fixed pattern looks for.
create table match (id int primary key, name nvarchar(50));
insert into match (id, name) values
(1, 'Beijing'),
(2, 'Shanghai'),
(3, 'Guangzhou'),
(4, 'Shenzhen'),
(5, '客户端传递的文本');
