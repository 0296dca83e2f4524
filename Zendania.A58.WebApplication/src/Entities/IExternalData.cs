/*
 * Contract for entities that read, update and delete data held elsewhere.
 */
namespace Zendania.A58.WebApplication.Entities
{
    public interface IExternalData {
        void UpdateExternalData();
        void ReadExternalData();
        void DeleteExternalData();
    }
}
