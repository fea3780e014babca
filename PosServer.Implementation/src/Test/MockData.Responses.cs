/*
 * Builds canned API responses for tests by wrapping fixed mock records from the MockData partial
 * class in the response DTO envelopes. Each property is expression-bodied, so every read
 * constructs a new response and wrapper. Only Data and its Records or Message are set, so any
 * other envelope members keep their defaults.
 */
using PosServer.Data.DTO.Dictionaries.Labels;
using PosServer.Data.DTO.Dictionaries.Menu.Images;
using PosServer.Data.DTO.Dictionaries.Menu.Prices;
using PosServer.Data.DTO.Dictionaries.Orders;
using PosServer.Data.DTO.Dictionaries.Warehouses;
using PosServer.Data.DTO.Responses;
using PosServer.Data.DTO.Responses.DTOs;

namespace PosServer.Implementation.Test;

internal static partial class MockData
{
    /// <summary>
    /// Returns three orders in a plain record list with no pagination envelope.
    /// </summary>
    internal static OrdersResponse OrdersResponse => new()
    {
        Data = new ResponseWithRecords<Order>
        {
            Records = [_order1, _order2, _order3]
        }
    };
    
    internal static PrintableLabelsResponse PrintableLabelsResponse => new()
    {
        Data = new ResponseWithRecords<PrintableLabel>
        {
            Records = [_printableLabel1, _printableLabel2, _printableLabel3, _printableLabel4]
        }
    };

    /// <summary>
    /// Carries only a fixed confirmation message and takes no request input.
    /// </summary>
    internal static UpdateStopListResponse UpdateStopListResponse => new()
    {
        Data = new UpdateStopListResponseData
        {
            Message = "Stop list updated!"
        }
    };

    /// <summary>
    /// Uses the paginated envelope, but only Records is filled, so any paging members stay at their
    /// defaults.
    /// </summary>
    internal static WarehousesResponse WarehousesResponse => new()
    {
        Data = new ResponseWithPaginationData<Warehouse>
        {
            Records = [_warehouse1, _warehouse2, _warehouse3]
        }
    };

    internal static ImagesResponse ImagesResponse => new()
    {
        Data = new ResponseWithPaginationData<ProductImage>
        {
            Records = [_image1, _image2, _image3, _image4, _image5]
        }
    };

    /// <summary>
    /// Holds 28 price records: numbers 1 through 22 and 30 through 35.
    /// </summary>
    internal static ProductsPricesResponse ProductsPricesResponse => new()
    {
        Data = new ResponseWithPaginationData<ProductPrice>
        {
            Records =
            [
                _productPrice1,
                _productPrice2,
                _productPrice3,
                _productPrice4,
                _productPrice5,
                _productPrice6,
                _productPrice7,
                _productPrice8,
                _productPrice9,
                _productPrice10,
                _productPrice11,
                _productPrice12,
                _productPrice13,
                _productPrice14,
                _productPrice15,
                _productPrice16,
                _productPrice17,
                _productPrice18,
                _productPrice19,
                _productPrice20,
                _productPrice21,
                _productPrice22,
                _productPrice30,
                _productPrice31,
                _productPrice32,
                _productPrice33,
                _productPrice34,
                _productPrice35
            ]
        }
    };
    
    /// <summary>
    /// Records is an empty collection rather than null, so callers get a stop list with no entries
    /// instead of a missing list.
    /// </summary>
    internal static StoppedProductsResponse StoppedProductsResponse => new()
    {
        Data = new ResponseWithRecords<Data.DTO.Dictionaries.Menu.StopList.StoppedProduct>
        {
            Records = []
        }
    };
}
