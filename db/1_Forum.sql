-- Tables of the forum stand-in (stubs/Discuz): its users, their online entries and private messages.
CREATE TABLE dnt_users (
  uid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  username VARCHAR(50) NOT NULL,
  nickname VARCHAR(50) NOT NULL DEFAULT '',
  password CHAR(32) NOT NULL,
  email VARCHAR(100) NOT NULL DEFAULT '',
  groupid INT NOT NULL DEFAULT 10,
  gender INT NOT NULL DEFAULT 0,
  regip VARCHAR(45) NOT NULL DEFAULT '',
  joindate DATETIME NOT NULL,
  lastip VARCHAR(45) NOT NULL DEFAULT '',
  lastvisit DATETIME NOT NULL,
  posts INT NOT NULL DEFAULT 0,
  credits INT NOT NULL DEFAULT 0,
  newpm INT NOT NULL DEFAULT 0,
  UNIQUE KEY ix_dnt_users_username (username)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- uid 1 is the forum's own system account, which the site never deletes; its empty password matches no login
INSERT INTO dnt_users (uid, username, password, groupid, joindate, lastvisit) VALUES (1, '系统', '', 1, NOW(), NOW());

CREATE TABLE dnt_online (
  olid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  userid INT NOT NULL,
  ip VARCHAR(45) NOT NULL DEFAULT '',
  action INT NOT NULL DEFAULT 0,
  lastupdatetime DATETIME NOT NULL,
  KEY ix_dnt_online_userid (userid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE dnt_pms (
  pmid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  msgfrom VARCHAR(50) NOT NULL,
  msgfromid INT NOT NULL,
  msgto VARCHAR(50) NOT NULL,
  msgtoid INT NOT NULL,
  folder INT NOT NULL DEFAULT 0,
  new INT NOT NULL DEFAULT 0,
  subject VARCHAR(80) NOT NULL,
  postdatetime DATETIME NOT NULL,
  message TEXT NOT NULL,
  KEY ix_dnt_pms_msgtoid (msgtoid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE dnt_topics (
  tid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  title VARCHAR(80) NOT NULL,
  postdatetime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  views INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
