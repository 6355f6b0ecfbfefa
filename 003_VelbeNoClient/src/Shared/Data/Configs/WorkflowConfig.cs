/*
 * Pairs a message table id with a database connection string.
 */
namespace VelbeNo.Client.Shared.Data.Configs
{
    public class WorkflowConfig
    {
        public int TableMessageId { get; set; }

        public string DatabaseConnectionString { get; set; }
    }
}
