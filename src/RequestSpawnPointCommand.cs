/*
 * Asks the server for a spawn point by sending a RequestSpawnPoint event. The event is built from
 * the session's data-center string and from the hasMegaModule flag of the machine context that
 * Directory.ozo returns for that string.
 */
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

sealed class RequestSpawnPointCommand : ICommand
{
    public RequestSpawnPointCommand()
    {
    }

    [Inject]
    public NetworkEventSender Sender
    {
        private get
        {
            return _sender;
        }
        set
        {
            _sender = value;
        }
    }

    [Inject]
    public CommandBuilder Commands
    {
        private get
        {
            return _commands;
        }
        set
        {
            _commands = value;
        }
    }

    [Inject]
    public SpawnPointDirectory Directory
    {
        private get
        {
            return _directory;
        }
        set
        {
            _directory = value;
        }
    }

    public void Execute()
    {
        string shipToDisplay = SessionContext.GetInstance().GetDataCenter();
        // Execute needs ozo to return a context for this string, because a null result throws
        // NullReferenceException when Info is read.
        MachineContext shipToDisplayGarageData = Directory.ozo(shipToDisplay);
        SpawnPointRequestData serverEvent = new SpawnPointRequestData(shipToDisplay, shipToDisplayGarageData.Info.hasMegaModule);
        Sender.SendEvent(NetworkEvents.NetworkEvent.RequestSpawnPoint, serverEvent);
    }

    private NetworkEventSender _sender;
    private CommandBuilder _commands;
    private SpawnPointDirectory _directory;
}
