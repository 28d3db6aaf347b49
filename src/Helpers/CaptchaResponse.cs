/*
 * Data class holding a single boolean success flag.
 */
namespace LANRENEX.Helpers
{
    public class CaptchaResponse
    {
        public bool success { get; set; }
    }
}
