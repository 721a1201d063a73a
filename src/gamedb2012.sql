-- Schema of the game server's database gamedb2012 (the four tables named in src/SqlTableEditor.cs).
-- Idempotent: can be loaded again. Times are DateTime.ToBinary() numbers (BIGINT, 0 = unset: the
-- client only parses a time string longer than 2 characters).
CREATE DATABASE IF NOT EXISTS gamedb2012 CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
USE gamedb2012;

CREATE TABLE IF NOT EXISTS BP_GameBaseTableInfo (
  GameID          INT NOT NULL PRIMARY KEY,
  NoticeInfo      VARCHAR(1024) NOT NULL DEFAULT '',
  ImageNoticeUrl  VARCHAR(512)  NOT NULL DEFAULT '',
  ImageNoticeUrl1 VARCHAR(512)  NOT NULL DEFAULT '',
  Inspect         INT NOT NULL DEFAULT 0,
  GameTestState   INT NOT NULL DEFAULT 0,
  GameVersion     INT NOT NULL DEFAULT 1
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS BP_UserBaseTableInfo (
  UserID                INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  userName              VARCHAR(128) NOT NULL DEFAULT '',
  UniqueName            VARCHAR(128) NOT NULL DEFAULT '',
  LeftGameTime          BIGINT NOT NULL DEFAULT 0,
  LeftHeartTime         BIGINT NOT NULL DEFAULT 0,
  LeftTodayFreepassTime BIGINT NOT NULL DEFAULT 0,
  LeftWeekFreepassTime  BIGINT NOT NULL DEFAULT 0,
  GoldMedal             INT NOT NULL DEFAULT 0,
  SilverMedal           INT NOT NULL DEFAULT 0,
  BronzeMedal           INT NOT NULL DEFAULT 0,
  HighScore             INT NOT NULL DEFAULT 0,
  TotalScore            INT NOT NULL DEFAULT 0,
  TotalHeart            INT NOT NULL DEFAULT 5,  -- hearts refill to 5 (UIStartRank), a level-up sets 5
  CurrentLevel          INT NOT NULL DEFAULT 1,  -- GameDataManager.OneLevelAddExp reads level-1
  CurrentExp            INT NOT NULL DEFAULT 0,
  AttendanceCount       INT NOT NULL DEFAULT 0,
  FeverUpgradeCount     INT NOT NULL DEFAULT 0,
  HintUpgradeCount      INT NOT NULL DEFAULT 0,
  GoldUpgradeCount      INT NOT NULL DEFAULT 0,
  ScoreUpgradeCount     INT NOT NULL DEFAULT 0,
  ExpUpgradeCount       INT NOT NULL DEFAULT 0,
  GameTimeUpgradeCount  INT NOT NULL DEFAULT 0,
  ScorePlusUpgradeCount INT NOT NULL DEFAULT 0,
  TodayMissionClear     INT NOT NULL DEFAULT 0,
  TotalGold             INT NOT NULL DEFAULT 0,
  TotalCash             INT NOT NULL DEFAULT 0,
  BlockUser             INT NOT NULL DEFAULT 0,
  UserNoticeInfo        VARCHAR(1024) NOT NULL DEFAULT '',
  GameReview            INT NOT NULL DEFAULT 0,
  PlayGameCount         INT NOT NULL DEFAULT 0,
  InviteCount           INT NOT NULL DEFAULT 0,
  PurchaseCash          INT NOT NULL DEFAULT 0,
  KEY (UniqueName)
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS BP_ScoreTableInfo (
  UserID        INT NOT NULL PRIMARY KEY,
  UniqueName    VARCHAR(128) NOT NULL DEFAULT '',
  userNickName  VARCHAR(128) NOT NULL DEFAULT '',
  userLevel     INT NOT NULL DEFAULT 1,
  TotalScore    INT NOT NULL DEFAULT 0,
  LastWeekScore INT NOT NULL DEFAULT 0,
  LeftGameTime  BIGINT NOT NULL DEFAULT 0,
  LastWeekTime  BIGINT NOT NULL DEFAULT 0,
  FOREIGN KEY (UserID) REFERENCES BP_UserBaseTableInfo (UserID) ON DELETE CASCADE
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS BP_InviteFriendTableInfo (
  InviteCountID  INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UniqueName     VARCHAR(128) NOT NULL DEFAULT '',
  SendUniqueName VARCHAR(128) NOT NULL DEFAULT '',
  LeftInviteTime BIGINT NOT NULL DEFAULT 0,
  CashCount      INT NOT NULL DEFAULT 0,
  GiftCash       INT NOT NULL DEFAULT 0,
  GiftGold       INT NOT NULL DEFAULT 0,
  GiftCoin       INT NOT NULL DEFAULT 0,
  Invited        INT NOT NULL DEFAULT 0,
  KEY (UniqueName)
) ENGINE=InnoDB;

-- The one base row GetBaseTableInfo reads; GameVersion equals the client's MainRoot.CurrentGameVersion.
INSERT IGNORE INTO BP_GameBaseTableInfo
  (GameID, NoticeInfo, ImageNoticeUrl, ImageNoticeUrl1, Inspect, GameTestState, GameVersion)
  VALUES (1, '', '', '', 0, 0, 1);
