/*
 * Language choices: ALL, plus the three codes EN, DE and RU.
 */
namespace XMLLicensing
{
    public enum Language{ ALL, EN, DE, RU}
}
