/*
 * Enumerates client console kinds; NotDefined at zero is the default value.
 */
namespace VelbeNo.Client.Shared.Data.Types
{
    public enum ClientConsole
    {
        NotDefined = 0,

        //MCML
        Computer = 1,

        Extender = 2
    }
}
