/*
 * Picks a user type's document group. Accountant wins when both Accountant and Client flags are
 * set, and All is returned when neither is set.
 */
namespace Zendania.A58.WebApplication
{
    public static class DocumentGroupExtensions
    {
        public static DocumentGroup GetDocumentGroup(this UserType value)
        {
            if (value.HasFlag(UserType.Accountant))
            {
                return DocumentGroup.Accountant;
            }
            else if (value.HasFlag(UserType.Client))
            {
                return DocumentGroup.Client;
            }

            return DocumentGroup.All;
        }
    }
}
