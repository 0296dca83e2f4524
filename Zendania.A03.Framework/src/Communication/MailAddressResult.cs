/*
 * Outcome of ValidateMailAddress: Ok, or the first problem category found.
 */
namespace Zendania.A03.Framework.Communication
{
  public enum MailAddressResult
  {
    Ok,
    AtSymbolMissing,
    DomainMissing,
    TopLevelDomainMissing,
    SubDomainMissing,
    LocalPartMissing,
    InvalidSymbols
  }
}
