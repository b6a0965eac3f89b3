/*
 * Turns commands fetched from the cloud into typed actions and runs them. Load parses each
 * CloudMineCommand's type name into CloudCommandEnum, deserializes its body into the matching
 * CloudCommand subclass, and queues it by type in a static dictionary. ExecuteAll runs every
 * queued command, then empties the queue and asks the cloud service to clear its commands. Execute
 * runs and removes one type's queue. Each subclass changes global game data, sets ButtonLabel, and
 * calls the base, which writes the message to the command canvas.
 */
using Sugar.Common;
using Sugar.UI;
using Message = System.String;
using System;
using System.Collections.Generic;

namespace Sugar.Services.CloudMine
{
	public abstract class CloudCommand
	{
		public string Message { get; set; }
		public string ButtonLabel { get; set; }

		public virtual void Execute()
		{
			// A null or empty Message skips the canvas, so the command changes data without any
			// UI. Only the texts are set here; nothing opens the window.
			if ( string.IsNullOrEmpty( Message ) == false )
			{
				CommandCanvasScript commandCanvas = Application.SystemServices.SceneResources.UIManager.CommandCanvas as CommandCanvasScript;
				commandCanvas.ButtonText.text = ButtonLabel;
				commandCanvas.Message.text = Message;
			}
		}
	}

	public class AddCurrency : CloudCommand
	{
		public int Gold { get; set; }
		public int Jewels { get; set; }
		public int Wood { get; set; }

		public override void Execute()
		{
			// Gold, Jewels and Wood go to Bank1, Bank2 and Bank3 in that order; negative values
			// subtract.
			Application.SystemServices.GlobalData.Bank1.Balance += Gold;
			Application.SystemServices.GlobalData.Bank2.Balance += Jewels;
			Application.SystemServices.GlobalData.Bank3.Balance += Wood;
			// Set before base.Execute so that the canvas button reads "OK".
			ButtonLabel = "OK";
			base.Execute();
		}
	}

	public class AddLevels : CloudCommand
	{
		public int Levels { get; set; }

		public override void Execute()
		{
			// Zero or negative Levels skips the loop; Levels of 3 calls IncrementLevel three
			// times.
			for ( int i = 0; i < Levels; i++ )
			{
				Application.SystemServices.GlobalData.Level.IncrementLevel();
			}
			ButtonLabel = "OK";
			base.Execute();
		}
	}

	public class SetLevel : CloudCommand
	{
		public int Level { get; set; }

		public override void Execute()
		{
			Application.SystemServices.GlobalData.Level.CurrentLevel = Level;
			ButtonLabel = "OK";
			base.Execute();
		}
	}

	public class AddExperience : CloudCommand
	{
		public int Experience { get; set; }

		public override void Execute()
		{
			Application.SystemServices.GlobalData.Level.AddExperience( Experience );
			ButtonLabel = "OK";
			base.Execute();
		}
	}

	public class AddPrestige : CloudCommand
	{
		public int Prestige { get; set; }

		public override void Execute()
		{
			Application.SystemServices.GlobalData.Prestige += Prestige;
			ButtonLabel = "OK";
			base.Execute();
		}
	}

	public class SetPrestige : CloudCommand
	{
		public int Prestige { get; set; }

		public override void Execute()
		{
			Application.SystemServices.GlobalData.Prestige = Prestige;
			ButtonLabel = "OK";
			base.Execute();
		}
	}

	public class DeleteAllKeys : CloudCommand
	{
		public override void Execute()
		{
			Application.SystemServices.DeviceCacheService.DeleteAll();
			ButtonLabel = "OK";
			base.Execute();
		}
	}

	/// <summary>
	/// Inherits the base Execute, so it only shows Message, with whatever ButtonLabel its body
	/// supplied.
	/// </summary>
	public class DisplayMessage : CloudCommand
	{
	}

	public static class CloudCommander
	{
		/// <summary>
		/// Keyed by command type; each list keeps load order. Entries persist across Load calls
		/// until Execute or ExecuteAll removes them.
		/// </summary>
		private static readonly Dictionary<CloudCommandEnum, List<CloudCommand>> cloudCommands = new Dictionary<CloudCommandEnum, List<CloudCommand> >();

		public enum CloudCommandEnum
		{
			AddCurrency,
			AddLevels,
			SetLevel,
			AddExperience,
			AddPrestige,
			SetPrestige,
			DisplayMessage,
            DeleteAllKeys
        }
			
		
		/// <summary>
		/// Creates the list the first time a type is seen, then appends the command to it.
		/// </summary>
		private static void Add( CloudCommandEnum commandType, CloudCommand command )
		{
			if ( cloudCommands.ContainsKey( commandType ) == false )
			{
				cloudCommands.Add( commandType, new List<CloudCommand>() );
			}

			cloudCommands[commandType].Add( command );
		}

		public static void Load( List<CloudMineCommand> commands )
		{
			foreach ( CloudMineCommand command in commands )
			{
				// Parsing ignores case, so "addcurrency" matches; an unknown name makes Enum.Parse
				// throw, and the remaining commands in the list are not loaded.
				CloudCommandEnum commandType = (CloudCommandEnum)Enum.Parse( typeof( CloudCommandEnum ), command.CommandType, true );

				// Every CloudCommandEnum member has its own case here, each deserializing into the
				// subclass of the same name.
				switch( commandType )
				{
					case CloudCommandEnum.AddCurrency:
					{
						AddCurrency addCurrency = Utility.Deserialize<AddCurrency>( command.Body );
						Add( commandType, addCurrency );
						break;
					}
					case CloudCommandEnum.AddLevels:
					{
						AddLevels addLevels = Utility.Deserialize<AddLevels>( command.Body );
						Add( commandType, addLevels );
						break;
					}

					case CloudCommandEnum.AddExperience:
					{
						AddExperience addExperience = Utility.Deserialize<AddExperience>( command.Body );
						Add( commandType, addExperience );
						break;
					}

					case CloudCommandEnum.AddPrestige:
					{
						AddPrestige addPrestige = Utility.Deserialize<AddPrestige>( command.Body );
						Add( commandType, addPrestige );
						break;
					}

					case CloudCommandEnum.DisplayMessage:
					{
						DisplayMessage displayMessage = Utility.Deserialize<DisplayMessage>( command.Body );
						Add( commandType, displayMessage );
						break;
					}

					case CloudCommandEnum.SetLevel:
					{
						SetLevel setMessage = Utility.Deserialize<SetLevel>( command.Body );
						Add( commandType, setMessage );
						break;
					}

					case CloudCommandEnum.SetPrestige:
					{
						SetPrestige setMessage = Utility.Deserialize<SetPrestige>( command.Body );
						Add( commandType, setMessage );
						break;
					}

                    case CloudCommandEnum.DeleteAllKeys:
                    {
                        DeleteAllKeys _DeleteAllKeys = Utility.Deserialize<DeleteAllKeys>( command.Body );
                        Add( commandType, _DeleteAllKeys );
                        break;
                    }

				}
			}
		}

		public static void ExecuteAll()
		{
			// The order across types follows Dictionary enumeration, not the enum order; within a
			// type, commands run in load order.
			foreach ( List<CloudCommand> commandList in cloudCommands.Values )
			{
				foreach ( CloudCommand command in commandList )
				{
					command.Execute();
				}
			}
			
			// Both the local queue and, through the service, the cloud-side commands are cleared
			// only after every command has run.
			cloudCommands.Clear();
			Application.SystemServices.CloudMineService.ClearCloudCommands();
		}
		
		/// <summary>
		/// Leaves other types queued and does not call ClearCloudCommands. Nothing happens if the
		/// type has no queue.
		/// </summary>
		public static void Execute( CloudCommandEnum cloudCommand )
		{
			if ( cloudCommands.ContainsKey( cloudCommand ) == true )
			{
				foreach ( CloudCommand command in cloudCommands[cloudCommand] )
				{
					command.Execute();
				}
				
				cloudCommands.Remove( cloudCommand );
			}
		}
	}
}
