-- 签到模块读写的表 (SQL Server)
create table wap_qiandao (
    id bigint identity(1,1) primary key,
    siteid bigint not null,
    userid bigint not null,
    content nvarchar(500),
    date datetime not null,
    ischeck bit not null default 0
);

create table wap_qiandao_total (
    id bigint identity(1,1) primary key,
    siteid bigint not null,
    userid bigint not null,
    Total bigint not null default 0,
    LastSigninTime datetime
);

create table wap_qiandao_config (
    id bigint identity(1,1) primary key,
    siteid bigint not null,
    coin bigint,
    experience bigint,
    face nvarchar(500),
    SigninCap bigint,
    SigninFloor bigint,
    CoinIncrease nvarchar(500),
    ExperienceIncrease nvarchar(500),
    NewSigninTop bigint,
    StarSigninTop bigint,
    FirstSigninCoin bigint,
    FirstSigninExperience bigint,
    ALLFirstSigninCoin bigint,
    ALLFirstSigninExperience bigint,
    ALLCoinIncrease bigint,
    Sitename nvarchar(100),
    Greetings nvarchar(500),
    DLLKEY nvarchar(100)
);

-- 会员; 网站的设置在站长(userid = siteid)的记录上
create table [user] (
    userid bigint primary key,
    siteid bigint not null,
    nickname nvarchar(50),
    password nvarchar(50),
    moneyname nvarchar(50),
    managerlvl varchar(2) not null,
    sid varchar(50),
    MaxPerPage_Default bigint not null default 10,
    isCheckSite bigint not null default 0
);

create table [class] (
    classid bigint primary key,
    siteid bigint not null,
    classname nvarchar(100),
    adminusername nvarchar(500),
    position nvarchar(20),
    siteimg nvarchar(200),
    total bigint not null default 0
);
