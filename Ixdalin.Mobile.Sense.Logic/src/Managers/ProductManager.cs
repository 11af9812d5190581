/*
 * Serves a product catalogue that is built once in the constructor by the object mother, which
 * gets the i18n manager, and looks products up by id.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Data.ObjectMothers;
using Ixdalin.Mobile.Sense.Logic.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

internal class ProductManager : IProductManager
{
    private readonly VentilationProductObjectMother _productObjectMother;
    private List<VentilationProduct> _ventilationProducts;

    public ProductManager(II18nManager i18NManager)
    {
        _productObjectMother = new VentilationProductObjectMother(i18NManager);
        CreateVentilationProducts();
    }

    public List<VentilationProduct> GetProducts()
    {
        return _ventilationProducts;
    }

    public VentilationProduct GetProductById(Guid id)
    {
        // Returns null when no product has this id; SingleOrDefault throws if two products share
        // it.
        return _ventilationProducts.SingleOrDefault(p => p.Id == id);
    }

    private void CreateVentilationProducts()
    {
        _ventilationProducts = _productObjectMother.GetVentilationProducts();
    }
}
