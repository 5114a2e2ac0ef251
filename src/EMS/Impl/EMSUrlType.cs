/*
 * Kinds of EMS URL: regional service, storage account, API gateway.
 */
namespace EMS.Impl
{
    public enum EMSUrlType
    {
        RegionalService,
        StorageAccount,
        APIGateway
    };
}
