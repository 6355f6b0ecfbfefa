namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Classes implementing this interface can be stylied, reskinned by changing the "_dataTemplateKey" value
    /// </summary>
    public interface IModelStyledView
    {
        /// <summary>
        /// Style name matching the NativeView DataTemplate xml key
        /// </summary>
        string Style { get; set; }
    }
}
