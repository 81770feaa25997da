CREATE DATABASE [SelsaRenBackupCentralRepository]
GO
USE [SelsaRenBackupCentralRepository]
GO
CREATE TABLE [dbo].[agent] (
    [agent_id] INT IDENTITY (1, 1) NOT NULL PRIMARY KEY,
    [machine_address] NVARCHAR (256) NULL,
    [sql_server_instance] NVARCHAR (256) NULL,
    [object] VARBINARY (MAX) NULL,
    [IsAzureVM] BIT NULL
)
GO
CREATE TABLE [dbo].[alert] (
    [alert_id] INT IDENTITY (1, 1) NOT NULL PRIMARY KEY,
    [result] INT NOT NULL,
    [database_name] NVARCHAR (256) NULL,
    [action] NVARCHAR (256) NULL,
    [server_instance] NVARCHAR (256) NULL,
    [time] DATETIME NOT NULL,
    [duration] INT NULL,
    [message] NVARCHAR (MAX) NULL,
    [user] NVARCHAR (256) NULL,
    [job_info_id] INT NULL
)
GO
CREATE TABLE [dbo].[console] (
    [console_id] INT IDENTITY (1, 1) NOT NULL PRIMARY KEY,
    [machine_address] NVARCHAR (256) NULL
)
GO
CREATE TABLE [dbo].[email_configuration] (
    [email_configuration_id] INT IDENTITY (1, 1) NOT NULL PRIMARY KEY,
    [object] VARBINARY (MAX) NULL
)
GO
CREATE TABLE [dbo].[job_info] (
    [job_info_id] INT IDENTITY (1, 1) NOT NULL PRIMARY KEY,
    [machine_address] NVARCHAR (256) NULL,
    [sql_server_instance] NVARCHAR (256) NULL,
    [object] VARBINARY (MAX) NULL
)
GO
CREATE TABLE [dbo].[policy] (
    [policy_id] INT IDENTITY (1, 1) NOT NULL PRIMARY KEY,
    [object] VARBINARY (MAX) NULL
)
GO
CREATE TABLE [dbo].[version] (
    [version_id] INT IDENTITY (1, 1) NOT NULL PRIMARY KEY,
    [app_version] INT NOT NULL,
    [crd_version] INT NULL
)
GO
