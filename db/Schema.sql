-- Schema of the program's Access database (Config/PRISAVEX.mdb, and the embedded HYRZ.mdb
-- template): every table and column the program's SQL and typed DataTables use.
-- The .mdb files are SQLite databases read through stubs/OleDb (the Jet provider stand-in);
-- db/Database.targets runs this file through sqlite3 at build time.
--
-- Declared types give the Jet column types and the .NET types the reader returns:
--   VARCHAR(n)     Text          string   (COLLATE NOCASE: Jet compares text without case)
--   TEXT           Memo          string
--   INT            Long Integer  Int32
--   DECIMAL(18,2)  Decimal       decimal
--   DATETIME       Date/Time     DateTime (stored as text 'yyyy-MM-dd HH:mm:ss[.fff]')
--   BIT            Yes/No        bool

-- 抵扣联台账
CREATE TABLE DKL (
    ZHH      VARCHAR(50)  COLLATE NOCASE NOT NULL,  -- 账号
    FPDM     VARCHAR(20)  COLLATE NOCASE,           -- 发票代码
    FPHM     VARCHAR(20)  COLLATE NOCASE,           -- 发票号码
    SY       VARCHAR(50)  COLLATE NOCASE,           -- 索引
    KPRQ     DATETIME,                              -- 开票日期
    JE       DECIMAL(18,2),                         -- 金额
    SE       DECIMAL(18,2),                         -- 税额
    XFSBH    VARCHAR(20)  COLLATE NOCASE,           -- 销方识别号
    GFSBH    VARCHAR(20)  COLLATE NOCASE,           -- 购方识别号
    MW       VARCHAR(255) COLLATE NOCASE,           -- 密文
    RZZT     VARCHAR(2)   COLLATE NOCASE,           -- 认证状态
    SMPC     VARCHAR(50)  COLLATE NOCASE,           -- 扫描批次
    LRSJ     DATETIME,                              -- 录入时间
    XGBZ     VARCHAR(1)   COLLATE NOCASE,           -- 修改标志
    TPWJM    VARCHAR(255) COLLATE NOCASE,           -- 图片文件名
    CZYBH    VARCHAR(50)  COLLATE NOCASE,           -- 操作员编号
    CZYXM    VARCHAR(50)  COLLATE NOCASE,           -- 操作员姓名
    SWJGDM   VARCHAR(20)  COLLATE NOCASE,           -- 税务机关代码
    FPZLDM   VARCHAR(2)   COLLATE NOCASE,           -- 发票种类代码
    SL       DECIMAL(18,2),                         -- 税率
    JQBH     VARCHAR(20)  COLLATE NOCASE,           -- 机器编号
    DKDWDM   VARCHAR(20)  COLLATE NOCASE,           -- 代开单位代码
    HZFW     INT,                                   -- 汉字防伪
    GFMC     VARCHAR(100) COLLATE NOCASE,           -- 购方名称
    XFMC     VARCHAR(100) COLLATE NOCASE,           -- 销方名称
    WPHS     INT,                                   -- 物品行数
    WPXX     TEXT,                                  -- 物品信息
    FLD1     VARCHAR(50)  COLLATE NOCASE,           -- 序号
    HZHM     VARCHAR(50)  COLLATE NOCASE,           -- 回执号码
    RZJG     VARCHAR(4)   COLLATE NOCASE,           -- 认证结果
    RZRQ     DATETIME,                              -- 认证日期
    FSPC     VARCHAR(50)  COLLATE NOCASE,           -- 发送批次
    FSSJ     DATETIME,                              -- 发送时间
    RZXH     VARCHAR(50)  COLLATE NOCASE,           -- 认证序号
    CWDM     VARCHAR(20)  COLLATE NOCASE,           -- 错误代码
    CWXX     VARCHAR(255) COLLATE NOCASE,           -- 错误信息
    SDSJ     DATETIME,                              -- 收到时间
    FHJE     DECIMAL(18,2),                         -- 返回金额
    FHSE     DECIMAL(18,2),                         -- 返回税额
    PRIMARY KEY (ZHH, FPDM, FPHM)
);
CREATE INDEX DKL_LRSJ ON DKL (ZHH, LRSJ);

-- 扫描录入临时底账
CREATE TABLE DKL_LR (
    ZHH      VARCHAR(50)  COLLATE NOCASE NOT NULL,
    CZY      VARCHAR(50)  COLLATE NOCASE,           -- 操作员
    XH       INT,                                   -- 序号
    SMPC     VARCHAR(50)  COLLATE NOCASE,
    FPDM     VARCHAR(20)  COLLATE NOCASE,
    FPHM     VARCHAR(20)  COLLATE NOCASE,
    KPRQ     DATETIME,
    JE       DECIMAL(18,2),
    SE       DECIMAL(18,2),
    XFSBH    VARCHAR(20)  COLLATE NOCASE,
    GFSBH    VARCHAR(20)  COLLATE NOCASE,
    MW       VARCHAR(255) COLLATE NOCASE,
    TPWJM    VARCHAR(255) COLLATE NOCASE,
    SWJGDM   VARCHAR(20)  COLLATE NOCASE,
    FPZLDM   VARCHAR(2)   COLLATE NOCASE,
    SL       DECIMAL(18,2),
    JQBH     VARCHAR(20)  COLLATE NOCASE,
    DKDWDM   VARCHAR(20)  COLLATE NOCASE,
    HZFW     INT,
    GFMC     VARCHAR(100) COLLATE NOCASE,
    XFMC     VARCHAR(100) COLLATE NOCASE,
    WPHS     INT,
    WPXX     TEXT
);
CREATE INDEX DKL_LR_ZHH ON DKL_LR (ZHH, CZY, XH);

-- 认证发送（发送记录与回执）
CREATE TABLE RZSF (
    ZHH       VARCHAR(50)  COLLATE NOCASE NOT NULL,
    RZXH      VARCHAR(50)  COLLATE NOCASE NOT NULL, -- 认证序号
    NSRSBH    VARCHAR(20)  COLLATE NOCASE,          -- 纳税人识别号
    FS_SJ     DATETIME,                             -- 发送时间
    FS_RQ     DATETIME,                             -- 发送日期
    FS_WJM    VARCHAR(255) COLLATE NOCASE,          -- 发送文件名
    FS_FS     INT,                                  -- 发送份数
    FS_JEHJ   DECIMAL(18,2),                        -- 发送金额合计
    FS_SEHJ   DECIMAL(18,2),                        -- 发送税额合计
    FSPC      VARCHAR(50)  COLLATE NOCASE,          -- 发送批次
    HZHM      VARCHAR(50)  COLLATE NOCASE,          -- 回执号码
    HZ_SCSJ   DATETIME,                             -- 回执生成时间
    HZ_SDSJ   DATETIME,                             -- 回执收到时间
    HZ_RZYF   DATETIME,                             -- 认证月份
    HZ_FS     INT,                                  -- 回执份数
    HZ_BFFS   INT,                                  -- 不符份数
    HZ_JEHJ   DECIMAL(18,2),                        -- 回执金额合计
    HZ_SEHJ   DECIMAL(18,2),                        -- 回执税额合计
    HZ_LX     VARCHAR(10)  COLLATE NOCASE,          -- 回执类型
    HZ_YCLXDM VARCHAR(10)  COLLATE NOCASE,          -- 异常类型代码
    HZ_YCLXMC VARCHAR(50)  COLLATE NOCASE,          -- 异常类型名称
    HZ_YDBZ   VARCHAR(1)   COLLATE NOCASE,          -- 回执已读标志
    FS_SCBZ   VARCHAR(1)   COLLATE NOCASE,          -- 发送删除标志
    HZ_SCBZ   VARCHAR(1)   COLLATE NOCASE,          -- 回执删除标志
    FLD1      VARCHAR(50)  COLLATE NOCASE,          -- 清单标志（UpdateDYQD 置 Y）
    XFSBH     VARCHAR(20)  COLLATE NOCASE,          -- 销方识别号（LoadJLXFSBH 按它分组）
    MW        VARCHAR(255) COLLATE NOCASE,          -- 密文（LoadJLXFSBH 取其片段）
    PRIMARY KEY (ZHH, RZXH)
);

-- 认证发送明细
CREATE TABLE RZSFMX (
    ZHH      VARCHAR(50)  COLLATE NOCASE NOT NULL,
    RZXH     VARCHAR(50)  COLLATE NOCASE NOT NULL,
    FPDM     VARCHAR(20)  COLLATE NOCASE,
    FPHM     VARCHAR(20)  COLLATE NOCASE,
    SY       VARCHAR(50)  COLLATE NOCASE,
    FSPC     VARCHAR(50)  COLLATE NOCASE,
    KPRQ     DATETIME,
    JE       DECIMAL(18,2),
    SE       DECIMAL(18,2),
    XFSBH    VARCHAR(20)  COLLATE NOCASE,
    GFSBH    VARCHAR(20)  COLLATE NOCASE,
    MW       VARCHAR(255) COLLATE NOCASE,
    HZ_RZJG  VARCHAR(4)   COLLATE NOCASE,           -- 认证结果
    HZ_RZRQ  DATETIME,                              -- 认证日期
    HZ_JE    DECIMAL(18,2),
    HZ_SE    DECIMAL(18,2),
    HZ_CWDM  VARCHAR(20)  COLLATE NOCASE,
    HZ_CWXX  VARCHAR(255) COLLATE NOCASE
);
CREATE INDEX RZSFMX_FP ON RZSFMX (RZXH, FPDM, FPHM);
CREATE INDEX RZSFMX_ZHH ON RZSFMX (ZHH, RZXH);

-- 进项方索引
CREATE TABLE JL_XFSBH (
    ZHH      VARCHAR(50)  COLLATE NOCASE NOT NULL,
    NSRSBH   VARCHAR(20)  COLLATE NOCASE NOT NULL,
    MW1      VARCHAR(50)  COLLATE NOCASE,
    MW2      VARCHAR(50)  COLLATE NOCASE,
    FSFS     INT,                                   -- 发送份数
    ZJFSRQ   DATETIME,                              -- 最近发送日期
    PRIMARY KEY (ZHH, NSRSBH)
);

-- 账号信息
CREATE TABLE ZHXX (
    ZH          VARCHAR(50)  COLLATE NOCASE NOT NULL PRIMARY KEY,
    ZHMC        VARCHAR(100) COLLATE NOCASE,        -- 账号名称
    NSRSBH      VARCHAR(20)  COLLATE NOCASE,
    NSRNM       VARCHAR(50)  COLLATE NOCASE,        -- 纳税人内码
    NSRMC       VARCHAR(100) COLLATE NOCASE,        -- 纳税人名称
    SWJGDM      VARCHAR(20)  COLLATE NOCASE,        -- 税务机关代码
    FWSDM       VARCHAR(10)  COLLATE NOCASE,        -- 服务商代码
    ZNJYTSBZ    VARCHAR(1)   COLLATE NOCASE,
    WJCABZ      VARCHAR(1)   COLLATE NOCASE,
    BCMMBZ      VARCHAR(1)   COLLATE NOCASE,
    ZDSQHZBZ    VARCHAR(1)   COLLATE NOCASE,
    SQHZJG      INT,                                -- 申请回执间隔
    QJYTSBZ     VARCHAR(1)   COLLATE NOCASE,
    HFSL        VARCHAR(20)  COLLATE NOCASE,
    MMBHBZ      VARCHAR(1)   COLLATE NOCASE,
    YXGLFS      VARCHAR(10)  COLLATE NOCASE,
    RQGZJYTSBZ  VARCHAR(1)   COLLATE NOCASE,
    RQGZJGTS    INT,
    RQJYZMTSBZ  VARCHAR(1)   COLLATE NOCASE,
    HMDZJYTSBZ  VARCHAR(1)   COLLATE NOCASE,
    RQDZJYTSBZ1 VARCHAR(1)   COLLATE NOCASE,
    RQDZJYTSBZ2 VARCHAR(1)   COLLATE NOCASE,
    FLD1        VARCHAR(50)  COLLATE NOCASE,
    SYMM        VARCHAR(50)  COLLATE NOCASE,        -- 使用密码
    FLD4        VARCHAR(50)  COLLATE NOCASE
);

-- 账号组
CREATE TABLE ZHZ (
    ZBH         VARCHAR(50)  COLLATE NOCASE NOT NULL PRIMARY KEY,  -- 组编号
    ZM          VARCHAR(100) COLLATE NOCASE,        -- 组名
    ZDCABZ      VARCHAR(1)   COLLATE NOCASE,
    CAXH        VARCHAR(50)  COLLATE NOCASE,
    WJCABZ      VARCHAR(1)   COLLATE NOCASE,
    SYMM        VARCHAR(50)  COLLATE NOCASE,
    BCMMBZ      VARCHAR(1)   COLLATE NOCASE,
    FWSDM       VARCHAR(10)  COLLATE NOCASE,
    ZNJYTSBZ    VARCHAR(1)   COLLATE NOCASE,
    RQGZJYTSBZ  VARCHAR(1)   COLLATE NOCASE,
    RQGZJGTS    INT,
    RQJYZMTSBZ  VARCHAR(1)   COLLATE NOCASE,
    HMDZJYTSBZ  VARCHAR(1)   COLLATE NOCASE,
    RQDZJYTSBZ1 VARCHAR(1)   COLLATE NOCASE,
    RQDZJYTSBZ2 VARCHAR(1)   COLLATE NOCASE,
    FLD1        VARCHAR(50)  COLLATE NOCASE
);
-- 默认组（Group.DefaultGroupName），不能删除
INSERT INTO ZHZ (ZBH, ZM, ZDCABZ) VALUES ('DefaultGroup', '默认组', '0');

-- 账号组成员
CREATE TABLE ZHZ_CY (
    ZBH      VARCHAR(50)  COLLATE NOCASE NOT NULL,
    ZH       VARCHAR(50)  COLLATE NOCASE NOT NULL,
    PRIMARY KEY (ZBH, ZH)
);

-- 操作员
CREATE TABLE CZY (
    BH       VARCHAR(50)  COLLATE NOCASE NOT NULL PRIMARY KEY,  -- 编号
    XM       VARCHAR(50)  COLLATE NOCASE,           -- 姓名
    MM       VARCHAR(100) COLLATE NOCASE,           -- 密码
    YHLX     VARCHAR(1)   COLLATE NOCASE,           -- 用户类型
    SYMM     VARCHAR(50)  COLLATE NOCASE
);
-- 管理员：编号 manager，用户类型 0（操作员列表不列出），密码起初为空（FormGGDLMM 更改）
INSERT INTO CZY (BH, XM, MM, YHLX) VALUES ('manager', '管理员', '', '0');

-- 操作员角色
CREATE TABLE CZY_JS (
    BH       VARCHAR(50)  COLLATE NOCASE NOT NULL,
    JS       VARCHAR(10)  COLLATE NOCASE NOT NULL,  -- 角色
    PRIMARY KEY (BH, JS)
);

-- 操作员授权账号
CREATE TABLE CZY_SQ (
    BH       VARCHAR(50)  COLLATE NOCASE NOT NULL,
    ZH       VARCHAR(50)  COLLATE NOCASE NOT NULL,
    PRIMARY KEY (BH, ZH)
);

-- 操作员会话
CREATE TABLE CZY_HH (
    CZYBH    VARCHAR(50)  COLLATE NOCASE NOT NULL,
    DLSJ     DATETIME,                              -- 登录时间
    HHID     VARCHAR(50)  COLLATE NOCASE,           -- 会话ID
    ZJCZDM   VARCHAR(20)  COLLATE NOCASE,           -- 最近操作代码
    ZJCZNR   VARCHAR(255) COLLATE NOCASE,           -- 最近操作内容
    CZSJ     DATETIME,                              -- 操作时间
    CZFS     VARCHAR(20)  COLLATE NOCASE,
    BCSMSRFS INT,                                   -- 本次扫描输入份数
    WFSFS    INT,                                   -- 未发送份数
    DQZH     VARCHAR(50)  COLLATE NOCASE,           -- 当前账号
    ZXLX     BIT                                    -- 在线
);
CREATE INDEX CZY_HH_CZYBH ON CZY_HH (CZYBH, HHID);

-- 批次对照
CREATE TABLE PCDZB (
    ZHH      VARCHAR(50)  COLLATE NOCASE NOT NULL,
    LFSPC    VARCHAR(50)  COLLATE NOCASE,
    RFSPC    VARCHAR(50)  COLLATE NOCASE,
    DTRQ     VARCHAR(20)  COLLATE NOCASE,
    ZT       VARCHAR(2)   COLLATE NOCASE
);

-- 税务机关参数
CREATE TABLE SWJGCS (
    SWJGDM   VARCHAR(20)  COLLATE NOCASE NOT NULL PRIMARY KEY,
    RZJSL    INT,                                   -- 认证接收量
    RZJZSJ   VARCHAR(10)  COLLATE NOCASE,           -- 认证截止时间
    CRC      VARCHAR(50)  COLLATE NOCASE,
    GXSJ     DATETIME                               -- 更新时间
);
