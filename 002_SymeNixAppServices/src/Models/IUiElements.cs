/*
 * Contract requiring readable and writable Subtitle, Subtitle2 and DurationText strings.
 */
namespace SymeNix.AppServices.Models
{
    public interface IUiElements
    {
        string Subtitle { get; set; }

        string Subtitle2 { get; set; }

		string DurationText { get; set; }



	}
}
