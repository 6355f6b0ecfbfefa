/*
 * Contract for obtaining a base URL string through Get.
 */
namespace MelmeVex.Interfaces
{
    public interface IBaseUrl
    {
        string Get();
    }
}
