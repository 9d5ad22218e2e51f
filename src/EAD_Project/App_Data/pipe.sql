CREATE TABLE "contact" ("name" text, "email" text, "subject" text, "message" text, "user_id" integer PRIMARY KEY);
CREATE TABLE "order" ("oId" integer PRIMARY KEY, "orderdate" text, "total_price" int, "user_id" int, "approve_date" text);
CREATE TABLE "order_details" ("sr_no" integer PRIMARY KEY, "item" text, "quantity" int, "price" int, "oId" int, "length_foot" int, "diameter" text, "shape" text);
CREATE TABLE "product" ("pId" integer PRIMARY KEY, "pname" text, "stock" text, "total_amount" text, "pricePerPc" text, "user_id" int, "cname" text, "length_foot" text, "diameter" text, "shape" text, "images" text);
CREATE TABLE "user" ("user_id" integer PRIMARY KEY, "name" text, "username" text, "password" text, "address" text, "email" text, "role" text);
INSERT INTO "user" ("user_id", "name", "username", "password", "address", "email", "role") VALUES (1, 'Shop Admin', 'admin', 'admin123', '', 'admin@shop.example', 'admin');
