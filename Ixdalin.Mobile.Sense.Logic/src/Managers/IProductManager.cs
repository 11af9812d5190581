/*
 * Lists ventilation products and looks one up by id, which may return null.
 */
using Ixdalin.Mobile.Sense.Logic.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

public interface IProductManager
{
    List<VentilationProduct> GetProducts();
    VentilationProduct? GetProductById(Guid id);
}
