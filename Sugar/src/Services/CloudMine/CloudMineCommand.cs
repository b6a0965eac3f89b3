/*
 * Holds a cloud command's type and body as plain strings, with a readable ToString for logging.
 */
namespace Sugar.Services.CloudMine
{
	public class CloudMineCommand
	{
		public string CommandType { get; set; }
		public string Body { get; set; }

		public override string ToString()
		{
			return string.Format("[Command: CommandType={0}, Body={1}]", CommandType, Body);	
		}

	}
}
