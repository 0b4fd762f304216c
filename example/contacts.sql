CREATE TABLE Contacts (ID INTEGER, CompanyName TEXT);
INSERT INTO Contacts VALUES (1, 'Siam Trading'), (2, 'Lanna Foods'), (3, 'Siam Trading'), (4, 'Chao Phraya Ltd');
