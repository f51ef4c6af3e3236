-- Stand-in for the plant's database (not here): the common tables, seed rows and procedures the app's start-up, login
-- and menus call through ExecuteWebService_PDA. stubs/server.sh loads every stubs/sql/*.sql
-- in name order into a fresh database on each start; screen files (e.g. 20-receipts.sql) add their own.
-- Conventions for every file:
--  * a procedure's parameters carry the names the app sends (COCD, PLANT_CD, ..., USER_ID, LANG_SET); a parameter the
--    app does not send arrives as NULL. Inside a procedure an unqualified name means the parameter, so always qualify
--    table columns (d.SN, not SN). Declare a parameter VARCHAR when the app sends it as a string (strict mode rejects
--    '' for an INT parameter).
--  * shared rows go into the tables below (WAREHOUSE, LOCATION, CODE_DEF, DICTIONARY, MESSAGES, MENU) by INSERT.
--  * success = data tables only; failure = CALL PDA_NG('PRG_ID', 'note') (one table MSG_CODE='@NG', PRG_ID, MSG_NOTE).
--  * texts: FN_LANG(LANG_SET, korean, english) picks the text for the chosen language (Korean unless EN).

CREATE TABLE DEVICE_SN (SN VARCHAR(50) PRIMARY KEY, COCD VARCHAR(10) NOT NULL, PLANT_CD VARCHAR(10) NOT NULL,
  USE_YN CHAR(1) NOT NULL DEFAULT 'Y');
CREATE TABLE USERS (COCD VARCHAR(10), PLANT_CD VARCHAR(10), USER_ID VARCHAR(30), USER_NAME VARCHAR(100),
  PASSWORD VARCHAR(100), USE_YN CHAR(1) NOT NULL DEFAULT 'Y', PRIMARY KEY (COCD, PLANT_CD, USER_ID));
-- Code lists keyed by what GetCommonData sends: PART, CODE_DEF, CODE_VALUE ('' when not sent).
CREATE TABLE CODE_DEF (PART VARCHAR(30) NOT NULL DEFAULT '', CODE_DEF VARCHAR(30) NOT NULL DEFAULT '',
  CODE_VALUE VARCHAR(30) NOT NULL DEFAULT '', SEQ INT NOT NULL DEFAULT 0, CODE VARCHAR(30) NOT NULL,
  CAPTION VARCHAR(100) NOT NULL, CAPTION_EN VARCHAR(100), PRIMARY KEY (PART, CODE_DEF, CODE_VALUE, CODE));
-- Warehouses and their locations, shared by every screen; the WH_CD, ALL_WH_CD and LOC_CD lists come from them.
CREATE TABLE WAREHOUSE (COCD VARCHAR(10), PLANT_CD VARCHAR(10), WH_CD VARCHAR(10), WH_NAME VARCHAR(100),
  WH_NAME_EN VARCHAR(100), WH_DIV VARCHAR(10) NOT NULL, SEQ INT NOT NULL DEFAULT 0, PRIMARY KEY (COCD, PLANT_CD, WH_CD));
CREATE TABLE LOCATION (COCD VARCHAR(10), PLANT_CD VARCHAR(10), WH_CD VARCHAR(10), LOC_CD VARCHAR(10), LOC_NAME VARCHAR(100),
  PRIMARY KEY (COCD, PLANT_CD, LOC_CD));
-- Dictionary (grid captions and labels): CODE as the app names it (underscores; the app looks it up with spaces).
CREATE TABLE DICTIONARY (CODE VARCHAR(50) PRIMARY KEY, NAME VARCHAR(100) NOT NULL, NAME_EN VARCHAR(100));
CREATE TABLE MESSAGES (MSG_CODE VARCHAR(20) PRIMARY KEY, MESSAGE VARCHAR(300) NOT NULL, MESSAGE_EN VARCHAR(300));
-- Menus: MENU_DIV '' holds the main menus; a sub-menu's MENU_DIV is its main MENUCD and its MENUCD the screen class.
CREATE TABLE MENU (MENU_DIV VARCHAR(10) NOT NULL DEFAULT '', MENUCD VARCHAR(20) NOT NULL, SEQ INT NOT NULL,
  MENU_NAME VARCHAR(100) NOT NULL, MENU_NAME_EN VARCHAR(100), USE_YN CHAR(1) NOT NULL DEFAULT 'Y', PRIMARY KEY (MENU_DIV, MENUCD));

INSERT INTO DEVICE_SN (SN, COCD, PLANT_CD) VALUES ('PDA-0001', '1000', 'P100'), ('PDA-0002', '1000', 'P100');
INSERT INTO USERS (COCD, PLANT_CD, USER_ID, USER_NAME, PASSWORD) VALUES
  ('1000', 'P100', 'ADMIN', '관리자', 'admin'), ('1000', 'P100', 'USER01', '김작업', 'pda1234');

INSERT INTO CODE_DEF (PART, CODE_DEF, CODE_VALUE, SEQ, CODE, CAPTION, CAPTION_EN) VALUES
  ('', 'WH_DIV', '', 1, 'M', '자재', 'Material'), ('', 'WH_DIV', '', 2, 'A', '금형', 'Mould'),
  ('', 'WH_DIV', '', 3, 'R', '보전', 'Maintenance'),
  ('LANGUAGE', '', '', 1, 'KO', '한국어', 'Korean'), ('LANGUAGE', '', '', 2, 'EN', 'English', 'English'),
  ('', 'PROC_DIV', '', 1, 'I', '처리', 'Process'), ('', 'PROC_DIV', '', 2, 'O', '취소', 'Cancel');

INSERT INTO WAREHOUSE (COCD, PLANT_CD, WH_CD, WH_NAME, WH_NAME_EN, WH_DIV, SEQ) VALUES
  ('1000', 'P100', 'M100', '자재창고', 'Material warehouse', 'M', 1),
  ('1000', 'P100', 'M200', '부자재창고', 'Sub-material warehouse', 'M', 2),
  ('1000', 'P100', 'A100', '금형창고', 'Mould warehouse', 'A', 3),
  ('1000', 'P100', 'R100', '보전자재창고', 'Spare parts warehouse', 'R', 4);
INSERT INTO LOCATION (COCD, PLANT_CD, WH_CD, LOC_CD, LOC_NAME) VALUES
  ('1000', 'P100', 'M100', 'M1-A01', '자재 A-01'), ('1000', 'P100', 'M100', 'M1-A02', '자재 A-02'),
  ('1000', 'P100', 'M200', 'M2-B01', '부자재 B-01'), ('1000', 'P100', 'A100', 'A1-01', '금형 01'),
  ('1000', 'P100', 'R100', 'R1-01', '보전 01');

INSERT INTO DICTIONARY (CODE, NAME, NAME_EN) VALUES
  ('LOTNO', 'LOT번호', 'Lot no.'), ('ITEMCD', '품번', 'Item code'), ('ITEM_NAME', '품명', 'Item name'),
  ('ITEMNM', '품명', 'Item name'), ('QTY', '수량', 'Qty'), ('UNIT_QTY', '단위수량', 'Unit qty'),
  ('WH_CD', '창고', 'Warehouse'), ('WH_NAME', '창고명', 'Warehouse name'), ('LOC_CD', '위치', 'Location'),
  ('LOC_NAME', '위치명', 'Location name'), ('LOC_NM', '위치명', 'Location name'), ('VEND_NAME', '거래처', 'Vendor'),
  ('ORDERNO', '지시번호', 'Order no.'), ('SEQ', '순번', 'Seq'), ('REG_DATE', '등록일', 'Registered'),
  ('LINE_DIV', '라인구분', 'Line division'), ('SHIFT', '근무조', 'Shift'), ('REG_RST', '실적등록', 'Register result'),
  ('REG_DEF', '불량등록', 'Register defect'), ('WORK_DIV', '작업구분', 'Work division'), ('ORDER', '지시', 'Order'),
  ('AUTO', '자동', 'Auto');

INSERT INTO MESSAGES (MSG_CODE, MESSAGE, MESSAGE_EN) VALUES
  ('MSG001', '아이디 또는 비밀번호가 올바르지 않습니다.', 'The ID or password is not correct.'),
  ('MSG006', '수량이 올바르지 않습니다.', 'The quantity is not valid.'),
  ('MSG034', '지시 항목을 선택하세요.', 'Select an order line.'),
  ('MSG226', '창고를 선택하세요.', 'Select a warehouse.'),
  ('MSG245', '창고구분을 선택하세요.', 'Select a warehouse division.'),
  ('MSG313', '필수 입력 항목이 비어 있습니다.', 'A required field is empty.');

INSERT INTO MENU (MENU_DIV, MENUCD, SEQ, MENU_NAME, MENU_NAME_EN) VALUES
  ('', 'MM', 1, '자재관리', 'Materials'), ('', 'MD', 2, '금형관리', 'Moulds'), ('', 'PP', 3, '생산관리', 'Production'),
  ('', 'SD', 4, '출하관리', 'Shipping'), ('', 'BACK', 99, '뒤로', 'Back'),
  ('MM', 'MM0012', 1, '자재입고확정', 'Receipt confirm'), ('MM', 'MM0040', 2, '입고적치', 'Put-away'),
  ('MM', 'MM0041', 3, '유형별입고', 'Receipt by type'), ('MM', 'MM0042', 4, '발주입고', 'Receipt by order'),
  ('MM', 'MM0043', 5, '지시출고', 'Issue by order'), ('MM', 'MM0044', 6, '사급자재입고', 'Supplied material receipt'),
  ('MM', 'MM0045', 7, '생산투입', 'Production input'), ('MM', 'MM0050', 8, '위치이동', 'Location move'),
  ('MM', 'MM0051', 9, 'LOT재발행', 'Relabel'), ('MM', 'MM0055', 10, '품질보류', 'Quality block'),
  ('MM', 'MM0060', 11, '생산LOT등록', 'Production lot'), ('MM', 'MM0071', 12, '라인이동', 'Move to line'),
  ('MM', 'MM0072', 13, '지시라인출고', 'Issue by order line'), ('MM', 'MM0073', 14, '기타출고', 'Other issue'),
  ('MM', 'MM0074', 15, '이동요청처리', 'Move request'), ('MM', 'MM0080', 16, '재고실사', 'Stock-taking'),
  ('MM', 'MM0084', 17, '위치재고점검', 'Location stock check'), ('MM', 'MM0090', 18, '위치LOT점검', 'Location lot check'),
  ('MM', 'MM5020', 19, '입고현황', 'Receipts'), ('MM', 'MM5041', 20, 'LOT이력', 'Lot history'),
  ('MM', 'MM5070', 21, '창고재고', 'Warehouse stock'), ('MM', 'MM5071', 22, 'LOT재고', 'Lot stock'),
  ('MM', 'MM5072', 23, '위치재고', 'Location stock'), ('MM', 'MM5079', 24, '품목위치조회', 'Item locations'),
  ('MM', 'BACK', 99, '뒤로', 'Back'), ('MD', 'MD1041', 1, '금형점검', 'Mould inspection'),
  ('MD', 'MD1042', 2, '금형점검현황', 'Inspection status'), ('MD', 'MD1060', 3, '금형위치등록', 'Mould location'),
  ('MD', 'MD1080', 4, '금형수리요청', 'Mould repair'), ('MD', 'MD5040', 5, '금형정보', 'Mould info'),
  ('MD', 'MD5071', 6, '창고별금형', 'Moulds by warehouse'), ('MD', 'BACK', 99, '뒤로', 'Back'),
  ('PP', 'PP0050', 1, '라인반납', 'Line return'), ('PP', 'PP0051', 2, '위치입고', 'Location booking'),
  ('PP', 'PP0071', 3, '라인불출', 'Line issue'), ('PP', 'PP0080', 4, '위치재고등록', 'Location stock'),
  ('PP', 'PP0360', 5, '생산실적', 'Production orders'), ('PP', 'BACK', 99, '뒤로', 'Back'),
  ('SD', 'SD0054', 1, '출하상차', 'Loading'), ('SD', 'SD0055', 2, '출하확정', 'Loading confirm'),
  ('SD', 'SD0063', 3, '포장', 'Packing'), ('SD', 'BACK', 99, '뒤로', 'Back');

DELIMITER //

CREATE FUNCTION FN_LANG(LANG_SET VARCHAR(10), KO VARCHAR(300), EN VARCHAR(300)) RETURNS VARCHAR(300) DETERMINISTIC
  RETURN IF(UPPER(IFNULL(LANG_SET, '')) = 'EN' AND EN IS NOT NULL, EN, KO) //

CREATE PROCEDURE PDA_NG(PRG_ID VARCHAR(100), MSG_NOTE VARCHAR(500))
  SELECT '@NG' AS MSG_CODE, PRG_ID AS PRG_ID, MSG_NOTE AS MSG_NOTE //

-- The terminal's serial: its company and plant, nothing when it is not registered.
CREATE PROCEDURE POP_SN_PROCESS(MAC_ADDR VARCHAR(50), IP VARCHAR(50), SN VARCHAR(50))
  SELECT d.COCD, d.PLANT_CD FROM DEVICE_SN d WHERE d.SN = UPPER(TRIM(SN)) AND d.USE_YN = 'Y' //

CREATE PROCEDURE COMMON_GET_DICTIONARY(LANG_SET VARCHAR(10))
  SELECT REPLACE(d.CODE, '_', ' ') AS CODE, FN_LANG(LANG_SET, d.NAME, d.NAME_EN) AS NAME FROM DICTIONARY d ORDER BY d.CODE //

CREATE PROCEDURE COMMON_GET_MSGCD(CODE VARCHAR(20), LANG_SET VARCHAR(10))
  SELECT m.MSG_CODE, FN_LANG(LANG_SET, m.MESSAGE, m.MESSAGE_EN) AS MESSAGE FROM MESSAGES m WHERE m.MSG_CODE = CODE //

-- One row for a known user; CHK_PASSWORD '1' only when the password matches (the app keeps it upper-cased).
CREATE PROCEDURE COMMON_GET_LOGIN_USER_INFO(COCD VARCHAR(10), PLANT_CD VARCHAR(10), IDX INT, USER_ID VARCHAR(30),
  PASSWORD VARCHAR(100), LANG_SET VARCHAR(10))
  SELECT u.USER_ID, u.USER_NAME, IF(UPPER(u.PASSWORD) = UPPER(IFNULL(PASSWORD, '')), '1', '0') AS CHK_PASSWORD
  FROM USERS u WHERE u.COCD = COCD AND u.PLANT_CD = PLANT_CD AND u.USER_ID = UPPER(USER_ID) AND u.USE_YN = 'Y' //

-- CODE, CAPTION of a list: warehouses of a division (WH_CD), all warehouses (ALL_WH_CD, CODE_VALUE = division or
-- '' for all), locations of a warehouse (LOC_CD, CODE_DEF = warehouse or '' for all), else the CODE_DEF rows.
CREATE PROCEDURE COMMON_GET_CODE_DEF(COCD VARCHAR(10), PLANT_CD VARCHAR(10), PART VARCHAR(30), CODE_DEF VARCHAR(30),
  CODE_VALUE VARCHAR(30), USER_ID VARCHAR(30), LANG_SET VARCHAR(10))
BEGIN
  DECLARE vPart, vDef, vValue VARCHAR(30);
  SET vPart = IFNULL(PART, ''), vDef = IFNULL(CODE_DEF, ''), vValue = IFNULL(CODE_VALUE, '');
  IF vPart IN ('WH_CD', 'ALL_WH_CD') AND NOT EXISTS (SELECT 1 FROM CODE_DEF c WHERE c.PART = vPart AND c.CODE_DEF = vDef
      AND c.CODE_VALUE = vValue) THEN
    SELECT w.WH_CD AS CODE, FN_LANG(LANG_SET, w.WH_NAME, w.WH_NAME_EN) AS CAPTION FROM WAREHOUSE w
    WHERE w.COCD = COCD AND w.PLANT_CD = PLANT_CD
      AND (vPart = 'WH_CD' AND w.WH_DIV = vDef OR vPart = 'ALL_WH_CD' AND (vValue = '' OR w.WH_DIV = vValue))
    ORDER BY w.SEQ, w.WH_CD;
  ELSEIF vPart = 'LOC_CD' THEN
    SELECT l.LOC_CD AS CODE, l.LOC_NAME AS CAPTION FROM LOCATION l
    WHERE l.COCD = COCD AND l.PLANT_CD = PLANT_CD AND (vDef = '' OR l.WH_CD = vDef) ORDER BY l.LOC_CD;
  ELSE
    SELECT c.CODE, FN_LANG(LANG_SET, c.CAPTION, c.CAPTION_EN) AS CAPTION FROM CODE_DEF c
    WHERE c.PART = vPart AND c.CODE_DEF = vDef AND c.CODE_VALUE = vValue ORDER BY c.SEQ, c.CODE;
  END IF;
END //

CREATE PROCEDURE COMMON_GET_TODAY(COCD VARCHAR(10), PLANT_CD VARCHAR(10), LANG_SET VARCHAR(10))
  SELECT DATE_FORMAT(NOW(), '%Y%m%d%H%i%s') AS TODAY //

-- Menus for a user of the company (every active user sees every active menu).
CREATE PROCEDURE PDA_COMMON_GET_MAIN_MENU(COCD VARCHAR(10), USER_ID VARCHAR(30), LANG_SET VARCHAR(10))
  SELECT FN_LANG(LANG_SET, m.MENU_NAME, m.MENU_NAME_EN) AS MENU_NAME, m.MENUCD, CAST(m.SEQ AS CHAR) AS SEQ FROM MENU m
  WHERE m.MENU_DIV = '' AND m.USE_YN = 'Y'
    AND EXISTS (SELECT 1 FROM USERS u WHERE u.COCD = COCD AND u.USER_ID = UPPER(USER_ID) AND u.USE_YN = 'Y')
  ORDER BY m.SEQ //

CREATE PROCEDURE PDA_COMMON_GET_SUB_MENU(COCD VARCHAR(10), MENU_DIV VARCHAR(10), USER_ID VARCHAR(30), LANG_SET VARCHAR(10))
  SELECT FN_LANG(LANG_SET, m.MENU_NAME, m.MENU_NAME_EN) AS MENU_NAME, m.MENUCD, CAST(m.SEQ AS CHAR) AS SEQ FROM MENU m
  WHERE m.MENU_DIV = MENU_DIV AND m.MENU_DIV <> '' AND m.USE_YN = 'Y'
    AND EXISTS (SELECT 1 FROM USERS u WHERE u.COCD = COCD AND u.USER_ID = UPPER(USER_ID) AND u.USE_YN = 'Y')
  ORDER BY m.SEQ //

-- The location picker (MM0040_2, MM0041_1, MM0044_1, MM0050_1): the locations of a warehouse.
CREATE PROCEDURE PDA_MM0050_GET_POP_LOC(COCD VARCHAR(10), PLANT_CD VARCHAR(10), WH_CD VARCHAR(50),
  USER_ID VARCHAR(30), LANG_SET VARCHAR(10))
  SELECT l.LOC_CD AS LOC, l.LOC_NAME AS LOCNM, l.WH_CD FROM LOCATION l
  WHERE l.COCD = COCD AND l.PLANT_CD = PLANT_CD AND l.WH_CD = WH_CD ORDER BY l.LOC_CD //

DELIMITER ;
