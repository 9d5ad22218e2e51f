CREATE TABLE "Participant" ("Pid" integer PRIMARY KEY, "FName" text, "LName" text, "Email" text, "Password" text, "TeamName" text, "MDP" text, "TotalPoints" text, "Tid" int);
CREATE TABLE "Team" ("Tid" integer PRIMARY KEY, "Points" text, "TeamName" text, "TeamValue" text, "GK" int, "RB" int, "RCB" int, "LCB" int, "LB" int, "RM" int, "RCM" int, "LCM" int, "LM" int, "RS" int, "LS" int);
CREATE TABLE "Player" ("Pid" integer PRIMARY KEY, "Cid" int, "FullName" text, "ShortName" text, "Price" text, "Role" text, "Points" text, "TotalPoints" text);
CREATE TABLE "Club" ("Cid" integer PRIMARY KEY, "ClubName" text, "ShortName" text);
INSERT INTO "Club" ("Cid", "ClubName", "ShortName") VALUES (1, 'Lahore Lions', 'LHL'), (2, 'Karachi Kings', 'KRK'), (3, 'Quetta Stars', 'QTS');
INSERT INTO "Player" ("Pid", "Cid", "FullName", "ShortName", "Price", "Role", "Points", "TotalPoints") VALUES
(1, 1, 'LHL Player 1', 'LHL1', '7.5', 'GK', '0', '0'),
(2, 1, 'LHL Player 2', 'LHL2', '8', 'DEF', '0', '0'),
(3, 1, 'LHL Player 3', 'LHL3', '8', 'DEF', '0', '0'),
(4, 1, 'LHL Player 4', 'LHL4', '8.5', 'DEF', '0', '0'),
(5, 1, 'LHL Player 5', 'LHL5', '8.5', 'DEF', '0', '0'),
(6, 1, 'LHL Player 6', 'LHL6', '9', 'MID', '0', '0'),
(7, 1, 'LHL Player 7', 'LHL7', '9', 'MID', '0', '0'),
(8, 1, 'LHL Player 8', 'LHL8', '9.5', 'MID', '0', '0'),
(9, 1, 'LHL Player 9', 'LHL9', '9.5', 'MID', '0', '0'),
(10, 1, 'LHL Player 10', 'LHL10', '9', 'FWD', '0', '0'),
(11, 1, 'LHL Player 11', 'LHL11', '8.5', 'FWD', '0', '0'),
(12, 2, 'KRK Player 1', 'KRK1', '8', 'GK', '0', '0'),
(13, 2, 'KRK Player 2', 'KRK2', '8.5', 'DEF', '0', '0'),
(14, 2, 'KRK Player 3', 'KRK3', '8.5', 'DEF', '0', '0'),
(15, 2, 'KRK Player 4', 'KRK4', '9', 'DEF', '0', '0'),
(16, 2, 'KRK Player 5', 'KRK5', '8', 'DEF', '0', '0'),
(17, 2, 'KRK Player 6', 'KRK6', '9.5', 'MID', '0', '0'),
(18, 2, 'KRK Player 7', 'KRK7', '9', 'MID', '0', '0'),
(19, 2, 'KRK Player 8', 'KRK8', '8.5', 'MID', '0', '0'),
(20, 2, 'KRK Player 9', 'KRK9', '9', 'MID', '0', '0'),
(21, 2, 'KRK Player 10', 'KRK10', '9.5', 'FWD', '0', '0'),
(22, 2, 'KRK Player 11', 'KRK11', '9', 'FWD', '0', '0'),
(23, 3, 'QTS Player 1', 'QTS1', '9', 'GK', '0', '0'),
(24, 3, 'QTS Player 2', 'QTS2', '10', 'DEF', '0', '0'),
(25, 3, 'QTS Player 3', 'QTS3', '10', 'DEF', '0', '0'),
(26, 3, 'QTS Player 4', 'QTS4', '9.5', 'DEF', '0', '0'),
(27, 3, 'QTS Player 5', 'QTS5', '9.5', 'DEF', '0', '0'),
(28, 3, 'QTS Player 6', 'QTS6', '10.5', 'MID', '0', '0'),
(29, 3, 'QTS Player 7', 'QTS7', '10.5', 'MID', '0', '0'),
(30, 3, 'QTS Player 8', 'QTS8', '11', 'MID', '0', '0'),
(31, 3, 'QTS Player 9', 'QTS9', '10', 'MID', '0', '0'),
(32, 3, 'QTS Player 10', 'QTS10', '11.5', 'FWD', '0', '0'),
(33, 3, 'QTS Player 11', 'QTS11', '11', 'FWD', '0', '0');
