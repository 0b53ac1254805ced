/*
 * Handles selecting, removing and renaming garage slots for a Mothership.GarageView, using the
 * injected GarageModel and service requests. The constructor registers the controller as the
 * view's garageSlotEdit, then has the container inject it, so Model and RequestFactory are filled
 * during construction.
 */
using System;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class GarageSlotController
{
    public GarageSlotController(Mothership.GarageView garageView, IContainer container)
    {
        this._garageView = garageView;
        this._garageView.garageSlotEdit = this;
        container.Inject<GarageSlotController>(this);
    }

    [Inject]
    internal GarageModel Model
    {
        private get
        {
            return _model;
        }
        set
        {
            _model = value;
        }
    }

    [Inject]
    internal IServiceRequestFactory RequestFactory
    {
        private get
        {
            return _requestFactory;
        }
        set
        {
            _requestFactory = value;
        }
    }

    [Inject]
    internal SlotCatalog Catalog
    {
        private get
        {
            return _catalog;
        }
        set
        {
            _catalog = value;
        }
    }

    /// <summary>
    /// Selecting the slot that dvt() already returns does nothing. Nothing happens while dvz() is
    /// true either. Otherwise the six model calls run in this fixed order.
    /// </summary>
    public void SelectSlot(uint ggUID)
    {
        if (ggUID == this.Model.dvt())
        {
            return;
        }
        if (!this.Model.dvz())
        {
            this.Model.dwa();
            this.Model.dxd(ggUID);
            this.Model.dxm();
            this.Model.dxp();
            this.Model.dwq();
            this.Model.dwb();
        }
    }

    public void RemoveSlot(uint ggUID)
    {
        RemoveSlotRequest service = this.RequestFactory.Create<RemoveSlotRequest, uint>(ggUID);
        service.Execute();
    }

    /// <summary>
    /// The request is sent only when dxn accepts the name. It carries the dvt() value together with
    /// the new name. Success needs no handling, and a failure goes to OnRenameFailed.
    /// </summary>
    public void RenameSlot(string newGBName)
    {
        if (this.Model.dxn(newGBName))
        {
            RenameSlotRequest service = this.RequestFactory.Create<RenameSlotRequest, PlayerNameData>(new PlayerNameData(this.Model.dvt(), newGBName));
            service.SetAnswer(new ServiceAnswer<string>(delegate (string answer)
            {
            }, new Action<ServiceBehaviour>(this.OnRenameFailed)));
            service.Execute();
        }
    }

    private void OnRenameFailed(ServiceBehaviour serviceError)
    {
        ErrorWindow.ShowStandardErrorWindow(serviceError);
        this.Model.dwb();
    }

    private Mothership.GarageView _garageView;
    private GarageModel _model;
    private IServiceRequestFactory _requestFactory;
    private SlotCatalog _catalog;
}
