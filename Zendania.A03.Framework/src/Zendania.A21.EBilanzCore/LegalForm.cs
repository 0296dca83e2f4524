namespace Zendania.A21.EBilanzCore.UI.Helpers.Enumerations
{
    /// <summary>
    /// Legal-form group of the E-Bilanz (individual enterprise, partnership/cooperative/public
    /// body, corporation).
    /// </summary>
    public enum LegalForm
    {
        Individuel,
        CoopPublicEntity,
        Kapitalistisch
    }
}
