-- dbDernekDesktop: the database that DataAccess reads and writes (T-SQL; batches between GO lines)
CREATE TABLE Dernek (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Adi nvarchar(200),
    Aktif bit,
    KayitTar datetime DEFAULT (getdate())
);
CREATE TABLE Kullanici (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Adi nvarchar(50),
    Sifre nvarchar(50),
    AdSoyad nvarchar(100),
    DernekID int
);
CREATE TABLE Entity (
    ID int IDENTITY(1,1) PRIMARY KEY,
    GrupID int,
    Ad nvarchar(100)
);
CREATE TABLE Il (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Ad nvarchar(100)
);
CREATE TABLE Ilce (
    ID int IDENTITY(1,1) PRIMARY KEY,
    IlID int,
    Ad nvarchar(100)
);
CREATE TABLE Mahalle (
    ID int IDENTITY(1,1) PRIMARY KEY,
    IlceID int,
    Ad nvarchar(100)
);
CREATE TABLE Sokak (
    ID int IDENTITY(1,1) PRIMARY KEY,
    MahalleID int,
    Ad nvarchar(100)
);
CREATE TABLE Okul (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Ad nvarchar(200),
    DernekID int
);
CREATE TABLE Aile (
    ID int IDENTITY(1,1) PRIMARY KEY,
    AdSoyad nvarchar(100),
    Tc nvarchar(11),
    IBAN nvarchar(34),
    DogumTarihi date,
    AylikGelir money,
    Meslek nvarchar(100),
    Telefon nvarchar(20),
    YakinAdSoyad nvarchar(100),
    YakinTelefon nvarchar(20),
    EsOlumTarihi date,
    Nedeni nvarchar(500),
    SaglikProblemleri nvarchar(500),
    OzelNot nvarchar(1000),
    Aktif bit,
    EvDurumID int,
    SosyalGuvenceID int,
    KullaniciID int,
    DernekID int,
    Silindimi bit NOT NULL DEFAULT 0,
    KayitTar datetime DEFAULT (getdate())
);
CREATE TABLE Adres (
    ID int IDENTITY(1,1) PRIMARY KEY,
    AileID int,
    IlID int,
    IlceID int,
    MahalleID int,
    SokakID int,
    Cadde nvarchar(100),
    Apartman nvarchar(100),
    DisKapiNo nvarchar(10),
    IcKapiNo nvarchar(10),
    EvTarifi nvarchar(500),
    DernekID int,
    Silindimi bit NOT NULL DEFAULT 0,
    KayitTar datetime DEFAULT (getdate())
);
CREATE TABLE Cocuk (
    ID int IDENTITY(1,1) PRIMARY KEY,
    AileID int,
    OkulID int,
    AdSoyad nvarchar(100),
    Tc nvarchar(11),
    DogumTarihi date,
    Silindimi bit NOT NULL DEFAULT 0,
    KayitTar datetime DEFAULT (getdate())
);
CREATE TABLE Dokuman (
    ID int IDENTITY(1,1) PRIMARY KEY,
    AileID int,
    Yolu nvarchar(500),
    DernekID int,
    KullaniciID int,
    Silindimi bit NOT NULL DEFAULT 0,
    KayitTar datetime DEFAULT (getdate())
);
CREATE TABLE Yardim (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Ad nvarchar(100),
    DernekID int
);
CREATE TABLE AileYardim (
    ID int IDENTITY(1,1) PRIMARY KEY,
    AileID int,
    YardimID int,
    Aciklama nvarchar(500),
    Tarih datetime,
    KullaniciID int,
    DernekID int,
    Silindimi bit NOT NULL DEFAULT 0
);
CREATE TABLE Faliyet (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Ad nvarchar(200),
    Aciklama nvarchar(1000),
    Tarih date,
    DernekID int
);
CREATE TABLE UniversiteBursu (
    ID int IDENTITY(1,1) PRIMARY KEY,
    CocukID int,
    Universite nvarchar(200),
    Bolum nvarchar(200),
    Sinif nvarchar(20),
    IBAN nvarchar(34),
    Aciklama nvarchar(1000),
    Tarih date,
    DernekID int,
    Silindimi bit
);
GO
CREATE TYPE AileYardim_Type AS TABLE (
    AileID int,
    YardimID int,
    Aciklama nvarchar(500),
    Tarih datetime,
    KullaniciID int,
    DernekID int
);
GO
-- Replaces a family's aid rows: the earlier ones are marked deleted, the table's rows are added.
CREATE PROCEDURE spAileYardim
    @ID int,
    @AileYardim_Type AileYardim_Type READONLY
AS
BEGIN
    UPDATE AileYardim SET Silindimi = 1 WHERE AileID = @ID;
    INSERT INTO AileYardim (AileID, YardimID, Aciklama, Tarih, KullaniciID, DernekID)
    SELECT AileID, YardimID, Aciklama, Tarih, KullaniciID, DernekID FROM @AileYardim_Type;
END
GO
CREATE VIEW ViewAileYardim AS
SELECT AileYardim.*, Aile.AdSoyad, Aile.Tc, Yardim.Ad AS YardimAd
FROM AileYardim
INNER JOIN Aile ON AileYardim.AileID = Aile.ID
INNER JOIN Yardim ON AileYardim.YardimID = Yardim.ID;
GO
INSERT INTO Dernek (Adi, Aktif) VALUES (N'Yardımlaşma Derneği', 1);
INSERT INTO Kullanici (Adi, Sifre, AdSoyad, DernekID) VALUES (N'admin', N'admin123', N'Yönetici', 1);
INSERT INTO Entity (GrupID, Ad) VALUES (1, N'SGK');
INSERT INTO Entity (GrupID, Ad) VALUES (1, N'Bağ-Kur');
INSERT INTO Entity (GrupID, Ad) VALUES (1, N'Yok');
INSERT INTO Entity (GrupID, Ad) VALUES (2, N'Kira');
INSERT INTO Entity (GrupID, Ad) VALUES (2, N'Ev Sahibi');
INSERT INTO Entity (GrupID, Ad) VALUES (2, N'Akraba Yanı');
GO
