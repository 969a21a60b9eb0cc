-- Part of the SQL Server stand-in: the T-SQL functions and operators that PostgreSQL can hold,
-- run once by each process that opens a connection. The rest is rewritten on the parsed tree.
CREATE TABLE IF NOT EXISTS tsql_names (name text PRIMARY KEY);

CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp LANGUAGE sql AS 'SELECT localtimestamp';

-- CONVERT(varchar, x, style) and CAST(x AS varchar): dates in the T-SQL style's format.
CREATE OR REPLACE FUNCTION tsql_varchar(x timestamp, style int) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE style
    WHEN 101 THEN to_char(x, 'MM/DD/YYYY')
    WHEN 103 THEN to_char(x, 'DD/MM/YYYY')
    WHEN 108 THEN to_char(x, 'HH24:MI:SS')
    WHEN 111 THEN to_char(x, 'YYYY/MM/DD')
    WHEN 13 THEN to_char(x, 'DD Mon YYYY HH24:MI:SS:MS')
    WHEN 113 THEN to_char(x, 'DD Mon YYYY HH24:MI:SS:MS')
    ELSE to_char(x, 'Mon ') || lpad(to_char(x, 'FMDD'), 2) || to_char(x, ' YYYY ') || lpad(to_char(x, 'FMHH12:MI'), 5) || to_char(x, 'AM')
  END $$;
CREATE OR REPLACE FUNCTION tsql_varchar(x text, style int) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT x';
CREATE OR REPLACE FUNCTION tsql_varchar(x numeric, style int) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT x::text';

-- bit columns take 1 and 0 as SQL Server's do.
UPDATE pg_cast SET castcontext = 'a' WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype;
