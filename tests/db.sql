create table customer (id integer, name varchar(40), code char(3), joined timestamp, active boolean);
create table orders (id integer, qty smallint);
create view customer_orders as select c.name, o.qty from customer c join orders o on o.id = c.id;
create schema other;
create table other.customer_orders (name varchar(40), note varchar(20));
