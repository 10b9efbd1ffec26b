/*
 * Static KullaniciID and DernekID, one copy process-wide, both 0 until assigned.
 */
namespace DernekDesktop.Model
{
    public class BaseEntity
    {
        public static int KullaniciID { get; set; }
        public static int DernekID { get; set; }
    }
}
