-- Rows that the tests change, loaded by "host/run test" after MyBlog.sql. With eight rows, or
-- seven once the delete test has run, PageDemo keeps four pages of two.
insert into match (id, name) values
(6, 'Row to update'),
(7, 'Row to delete'),
(8, 'Row to edit');
