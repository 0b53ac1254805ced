/*
 * Forwards a RotationPacket's toolIndex and Yaw to TransferService.dzm. Inject must supply a
 * RotationPacket, because any other object leaves _packet null before Execute.
 */
using Svelto.Command.Dispatcher;
using Svelto.Command;
using Svelto.IoC;

sealed class TransferCommand : IInjectableCommand<object>, IInjectableCommand, ICommand
{
    public TransferCommand()
    {
    }

    [Inject]
    public TransferService Service
    {
        private get
        {
            return _service;
        }
        set
        {
            _service = value;
        }
    }

    public ICommand Inject(object data)
    {
        _packet = data as RotationPacket;
        return this;
    }

    public void Execute()
    {
        Service.dzm(_packet.toolIndex, _packet.Yaw);
    }

    private TransferService _service;
    private RotationPacket _packet;
}
