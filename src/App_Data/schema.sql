-- The site's database, created by the installer (modules/AppInstall.ascx).
CREATE TABLE configuration (name TEXT PRIMARY KEY, value TEXT);
INSERT INTO configuration (name, value) VALUES ('app_theme', 'Default');

CREATE TABLE web_users (username TEXT PRIMARY KEY, password TEXT NOT NULL, group_id INTEGER NOT NULL, disabled INTEGER NOT NULL DEFAULT 0);

-- allowed_modules: the module names that Default.aspx routes, each followed by ";"
CREATE TABLE admin_logins (login TEXT PRIMARY KEY, password TEXT NOT NULL, allowed_modules TEXT NOT NULL);
