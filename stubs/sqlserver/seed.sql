-- The platform's accounts for the SQL Server stand-in: a super admin (00), the owner (01) and an
-- editor (03) of site 1000, the owner of site 2000 (whose content needs the super admin's check),
-- and a class of site 1000.
insert into [user] (userid, siteid, nickname, password, moneyname, managerlvl, sid, MaxPerPage_Default, isCheckSite) values (1, 1, '超级管理员', 'admin', '金币', '00', 'sid00', 10, 0);
insert into [user] (userid, siteid, nickname, password, moneyname, managerlvl, sid, MaxPerPage_Default, isCheckSite) values (1000, 1000, '站长', 'owner', '金币', '01', 'sid1000', 10, 0);
insert into [user] (userid, siteid, nickname, password, moneyname, managerlvl, sid, MaxPerPage_Default, isCheckSite) values (1001, 1000, '编辑', 'editor', '金币', '03', 'sid1001', 10, 0);
insert into [user] (userid, siteid, nickname, password, moneyname, managerlvl, sid, MaxPerPage_Default, isCheckSite) values (2000, 2000, '站长二', 'owner2', '金币', '01', 'sid2000', 10, 1);
insert into [class] (classid, siteid, classname, adminusername, position, siteimg, total) values (10, 1000, '签到', '', 'left', 'NetImages/no.gif', 0);
