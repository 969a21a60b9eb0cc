-- Part of the SQL Server stand-in: the T-SQL functions and operators that PostgreSQL can hold,
-- run once by each process that opens a connection. The rest is rewritten on the parsed tree.
CREATE TABLE IF NOT EXISTS tsql_names (name text PRIMARY KEY);
-- Text columns are citext: = and LIKE without regard to case.
CREATE EXTENSION IF NOT EXISTS citext;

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

-- + joins strings; bit compares with 1 and 0.
CREATE OR REPLACE FUNCTION tsql_concat(a text, b text) RETURNS text LANGUAGE sql IMMUTABLE STRICT AS 'SELECT a || b';
CREATE OR REPLACE FUNCTION tsql_bit_eq(a boolean, b integer) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT a = (b <> 0)';
CREATE OR REPLACE FUNCTION tsql_bit_ne(a boolean, b integer) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT a <> (b <> 0)';
DO $$ BEGIN
  CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = tsql_concat);
  CREATE OPERATOR = (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = tsql_bit_eq);
  CREATE OPERATOR <> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = tsql_bit_ne);
EXCEPTION WHEN duplicate_function THEN NULL;
END $$;

CREATE TABLE IF NOT EXISTS tsql_procedures (name text PRIMARY KEY, text text);

-- T-SQL functions: ISNULL, DATEDIFF, DATEADD, MONTH, YEAR, CHARINDEX, SCOPE_IDENTITY.
CREATE OR REPLACE FUNCTION isnull(a anycompatible, b anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS 'SELECT coalesce(a, b)';
CREATE OR REPLACE FUNCTION isnull(a boolean, b integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT coalesce(a, b <> 0)';
CREATE OR REPLACE FUNCTION tsql_part(p text) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower(p) WHEN 'ss' THEN 'second' WHEN 's' THEN 'second' WHEN 'mi' THEN 'minute' WHEN 'n' THEN 'minute'
    WHEN 'hh' THEN 'hour' WHEN 'dd' THEN 'day' WHEN 'd' THEN 'day' WHEN 'mm' THEN 'month' WHEN 'm' THEN 'month'
    WHEN 'yy' THEN 'year' WHEN 'yyyy' THEN 'year' ELSE lower(p) END $$;
-- DATEDIFF counts the boundaries of the part crossed between a and b.
CREATE OR REPLACE FUNCTION tsql_datediff(p text, a timestamp, b timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT (CASE tsql_part(p)
    WHEN 'year' THEN extract(year FROM b) - extract(year FROM a)
    WHEN 'month' THEN (extract(year FROM b) - extract(year FROM a)) * 12 + extract(month FROM b) - extract(month FROM a)
    WHEN 'day' THEN b::date - a::date
    ELSE extract(epoch FROM date_trunc(tsql_part(p), b) - date_trunc(tsql_part(p), a))
      / CASE tsql_part(p) WHEN 'hour' THEN 3600 WHEN 'minute' THEN 60 ELSE 1 END
  END)::int $$;
CREATE OR REPLACE FUNCTION tsql_dateadd(p text, n numeric, d timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS
  $$ SELECT d + n * ('1 ' || tsql_part(p))::interval $$;
CREATE OR REPLACE FUNCTION month(d timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS 'SELECT extract(month FROM d)::int';
CREATE OR REPLACE FUNCTION year(d timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS 'SELECT extract(year FROM d)::int';
CREATE OR REPLACE FUNCTION charindex(needle text, haystack text) RETURNS int LANGUAGE sql IMMUTABLE AS 'SELECT strpos(haystack, needle)';
CREATE OR REPLACE FUNCTION scope_identity() RETURNS numeric LANGUAGE sql AS 'SELECT lastval()';

-- A date minus or plus a number of days; a date compared with a date written as text.
CREATE OR REPLACE FUNCTION tsql_minus_days(a timestamp, n integer) RETURNS timestamp LANGUAGE sql IMMUTABLE AS 'SELECT a - n * interval ''1 day''';
CREATE OR REPLACE FUNCTION tsql_plus_days(a timestamp, n integer) RETURNS timestamp LANGUAGE sql IMMUTABLE AS 'SELECT a + n * interval ''1 day''';
DO $$ DECLARE op text; name text; BEGIN
  CREATE OPERATOR - (LEFTARG = timestamp, RIGHTARG = integer, FUNCTION = tsql_minus_days);
  CREATE OPERATOR + (LEFTARG = timestamp, RIGHTARG = integer, FUNCTION = tsql_plus_days);
  FOREACH op IN ARRAY ARRAY['=', '<>', '<', '<=', '>', '>='] LOOP
    name := 'tsql_ts_' || md5(op);
    EXECUTE format('CREATE FUNCTION %I(a timestamp, b text) RETURNS boolean LANGUAGE sql IMMUTABLE AS ''SELECT a %s b::timestamp''', name, op);
    EXECUTE format('CREATE OPERATOR %s (LEFTARG = timestamp, RIGHTARG = text, FUNCTION = %I)', op, name);
  END LOOP;
EXCEPTION WHEN duplicate_function THEN NULL;
END $$;

-- LIKE on a number matches its text, as SQL Server converts it.
CREATE OR REPLACE FUNCTION tsql_like(a numeric, b text) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT a::text LIKE b';
DO $$ BEGIN
  CREATE OPERATOR ~~ (LEFTARG = numeric, RIGHTARG = text, FUNCTION = tsql_like);
EXCEPTION WHEN duplicate_function THEN NULL;
END $$;

-- Text parameters compare with text columns without regard to case too.
CREATE OR REPLACE FUNCTION tsql_ci_eq(a citext, b text) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT a = b::citext';
CREATE OR REPLACE FUNCTION tsql_ci_ne(a citext, b text) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT a <> b::citext';
DO $$ BEGIN
  CREATE OPERATOR = (LEFTARG = citext, RIGHTARG = text, FUNCTION = tsql_ci_eq);
  CREATE OPERATOR <> (LEFTARG = citext, RIGHTARG = text, FUNCTION = tsql_ci_ne);
EXCEPTION WHEN duplicate_function THEN NULL;
END $$;
