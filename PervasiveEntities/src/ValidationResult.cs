/*
 * Lists validation outcomes, with separate codes for sender password and product failures.
 */
namespace PervasiveEntities
{
    public enum ValidationResult
    {
        Failed,
        Successfull,
        SenderPasswordValidationFailed,
        ProductValidationFailed
    }
}
