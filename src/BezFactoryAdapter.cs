using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;

/// <summary>
/// Each Create returns a new DefaultBez bound to Binding, so Binding must be injected before the
/// first call.
/// </summary>
internal sealed class BezFactoryAdapter : FactoryBase<IBezUnit>, IBezProvider {
	private ServiceBinding binding;
	public BezFactoryAdapter() {
	}

	IBezUnit FactoryBase<IBezUnit>.Create() {
		return new DefaultBez(this.Binding);
	}
	[Inject]
	internal ServiceBinding Binding {
		private get {
			return this.binding;
		}
		set {
			this.binding = value;
		}
	}
}
