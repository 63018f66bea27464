/*
 * Declares the OfferingPrice model type, which has no members or behavior.
 */
namespace ZalreZa.Model
{
    public class OfferingPrice
    {
    }
}
