/*
 * Payment provider codes with explicit values one to three.
 */
namespace TelviVia.UtilityClasses
{
    public enum PaymentType
    {
        PayUMoney = 1,
        EaseBuzz = 2,
        PayTM = 3
    }
}
