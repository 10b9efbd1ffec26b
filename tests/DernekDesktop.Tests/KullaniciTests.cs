using DernekDesktop.Model;
using Xunit;

namespace DernekDesktop.Tests
{
    [Collection("Veritabani")]
    public class KullaniciTests
    {
        [Fact]
        public void Kullanicigiris_DogruSifreIleGirer_YanlisSifreyleGiremez()
        {
            BaseEntity.KullaniciID = 0;
            BaseEntity.DernekID = 0;
            Assert.False(DataAccess.Kullanicigiris(new Kullanici { Adi = "admin", Sifre = "yanlis" }));
            Assert.Equal(0, BaseEntity.KullaniciID);

            Assert.True(DataAccess.Kullanicigiris(new Kullanici { Adi = "admin", Sifre = "admin123" }));
            Assert.Equal(1, BaseEntity.KullaniciID);
            Assert.Equal(1, BaseEntity.DernekID);
        }
    }
}
