-- Scrum schema for SQLite (EF6 database-first, System.Data.SQLite.EF6) with seed data

CREATE TABLE [Profile] (
    [ProfileId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Name]      nvarchar(50) NOT NULL
);

CREATE TABLE [Project] (
    [ProjectId]    INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Name]         nvarchar(100) NOT NULL,
    [CreatedDate]  datetime NULL,
    [ModifiedDate] datetime NULL,
    [ShortName]    nvarchar(10) NULL
);

CREATE TABLE [User] (
    [UserId]   INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Name]     nvarchar(100) NOT NULL,
    [Email]    nvarchar(100) NOT NULL,
    [Password] nvarchar(100) NOT NULL,
    [IsAdmin]  tinyint NOT NULL DEFAULT 0
);

CREATE TABLE [TaskStatus] (
    [TaskStatusId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Name]         nvarchar(50) NOT NULL,
    [Description]  nvarchar(200) NULL,
    [Sort]         int NOT NULL
);

CREATE TABLE [UserHistoryStatus] (
    [UserHistoryStatusId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Name]                nvarchar(50) NOT NULL,
    [Description]         nvarchar(200) NULL,
    [Sort]                int NOT NULL
);

CREATE TABLE [Permission] (
    [PermissionId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [ProjectId]    int NOT NULL REFERENCES [Project]([ProjectId]) ON DELETE CASCADE,
    [UserId]       int NOT NULL REFERENCES [User]([UserId]),
    [ProfileId]    int NOT NULL REFERENCES [Profile]([ProfileId])
);

CREATE TABLE [Sprint] (
    [SprintId]    INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [ProjectId]   int NOT NULL REFERENCES [Project]([ProjectId]) ON DELETE CASCADE,
    [BeginDate]   datetime NOT NULL,
    [FinnishDate] datetime NOT NULL
);

CREATE TABLE [UserHistory] (
    [UserHistoryId]       INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [UserHistoryStatusId] int NOT NULL REFERENCES [UserHistoryStatus]([UserHistoryStatusId]),
    [Priority]            int NOT NULL,
    [Name]                nvarchar(200) NOT NULL,
    [Description]         nvarchar(2000) NULL,
    [Estimation]          decimal(18,2) NOT NULL,
    [ProjectId]           int NOT NULL REFERENCES [Project]([ProjectId]) ON DELETE CASCADE
);

CREATE TABLE [SprintBackLogUserHistory] (
    [SprintBackLogUserHistoryId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [SprintId]                   integer NOT NULL REFERENCES [Sprint]([SprintId]) ON DELETE CASCADE,
    [UserHistoryId]              integer NOT NULL REFERENCES [UserHistory]([UserHistoryId]) ON DELETE CASCADE,
    [UserHistoryStatusId]        int NOT NULL REFERENCES [UserHistoryStatus]([UserHistoryStatusId]),
    [ModifiedDate]               datetime NOT NULL
);

CREATE TABLE [Task] (
    [TaskId]         INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [UserHistoryId]  integer NOT NULL REFERENCES [UserHistory]([UserHistoryId]) ON DELETE CASCADE,
    [TaskStatusId]   int NOT NULL REFERENCES [TaskStatus]([TaskStatusId]),
    [AssignedUserId] int NULL REFERENCES [User]([UserId]),
    [Name]           nvarchar(200) NOT NULL,
    [Description]    nvarchar(2000) NULL,
    [Estimation]     decimal(18,2) NOT NULL
);

CREATE TABLE [WorkLog] (
    [WorkLogId]    INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [UserId]       int NOT NULL REFERENCES [User]([UserId]),
    [TaskId]       integer NOT NULL REFERENCES [Task]([TaskId]) ON DELETE CASCADE,
    [SprintId]     integer NOT NULL REFERENCES [Sprint]([SprintId]) ON DELETE CASCADE,
    [TimeSpent]    decimal(18,2) NOT NULL,
    [DateInserted] datetime NOT NULL
);

CREATE INDEX [IX_Permission_ProjectId] ON [Permission]([ProjectId]);
CREATE INDEX [IX_Permission_UserId] ON [Permission]([UserId]);
CREATE INDEX [IX_Permission_ProfileId] ON [Permission]([ProfileId]);
CREATE INDEX [IX_Sprint_ProjectId] ON [Sprint]([ProjectId]);
CREATE INDEX [IX_UserHistory_UserHistoryStatusId] ON [UserHistory]([UserHistoryStatusId]);
CREATE INDEX [IX_UserHistory_ProjectId] ON [UserHistory]([ProjectId]);
CREATE INDEX [IX_SprintBackLogUserHistory_SprintId] ON [SprintBackLogUserHistory]([SprintId]);
CREATE INDEX [IX_SprintBackLogUserHistory_UserHistoryId] ON [SprintBackLogUserHistory]([UserHistoryId]);
CREATE INDEX [IX_SprintBackLogUserHistory_UserHistoryStatusId] ON [SprintBackLogUserHistory]([UserHistoryStatusId]);
CREATE INDEX [IX_Task_UserHistoryId] ON [Task]([UserHistoryId]);
CREATE INDEX [IX_Task_TaskStatusId] ON [Task]([TaskStatusId]);
CREATE INDEX [IX_Task_AssignedUserId] ON [Task]([AssignedUserId]);
CREATE INDEX [IX_WorkLog_UserId] ON [WorkLog]([UserId]);
CREATE INDEX [IX_WorkLog_TaskId] ON [WorkLog]([TaskId]);
CREATE INDEX [IX_WorkLog_SprintId] ON [WorkLog]([SprintId]);

INSERT INTO [Profile] ([ProfileId], [Name]) VALUES (1, 'ProductOwner');
INSERT INTO [Profile] ([ProfileId], [Name]) VALUES (2, 'ScrumMaster');
INSERT INTO [Profile] ([ProfileId], [Name]) VALUES (3, 'Developer');

INSERT INTO [TaskStatus] ([TaskStatusId], [Name], [Description], [Sort]) VALUES (1, 'Pending', 'Pendent', 1);
INSERT INTO [TaskStatus] ([TaskStatusId], [Name], [Description], [Sort]) VALUES (2, 'InProcess', 'En curs', 2);
INSERT INTO [TaskStatus] ([TaskStatusId], [Name], [Description], [Sort]) VALUES (3, 'Finnished', 'Finalitzada', 3);

INSERT INTO [UserHistoryStatus] ([UserHistoryStatusId], [Name], [Description], [Sort]) VALUES (1, 'Pending', 'Pendent', 1);
INSERT INTO [UserHistoryStatus] ([UserHistoryStatusId], [Name], [Description], [Sort]) VALUES (2, 'InProcess', 'En curs', 2);
INSERT INTO [UserHistoryStatus] ([UserHistoryStatusId], [Name], [Description], [Sort]) VALUES (3, 'Finnished', 'Finalitzada', 3);

-- admin / admin123: the password is stored as its hash (System.Web.Helpers.Crypto.HashPassword)
INSERT INTO [User] ([UserId], [Name], [Email], [Password], [IsAdmin]) VALUES (1, 'admin', 'admin@localhost', 'ANXctbFgtU5Ln1f5Zny1/0J+msnz+0k1X2A/DUUhCtll9pfY4Sg4CzsJepBZWoRu5w==', 1);
