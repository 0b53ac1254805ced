// Stand-in for Svelto.IoC (outside framework): a container that binds contracts to one instance
// each, fills [Inject] properties and fields, then calls the after-injection callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using Svelto.Context;

namespace Svelto.IoC
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class InjectAttribute : Attribute { }

    public interface IInjectionListener
    {
        void OnDependenciesInjected();
    }

    public interface IBinder<TContract>
    {
        void AsSingle<T>() where T : TContract;
        void AsInstance<T>(T instance) where T : TContract;
    }

    public interface IContainer
    {
        IBinder<TContract> Bind<TContract>();
        TContract Build<TContract>();
        void Inject<T>(T instance);
    }

    public sealed class Container : IContainer
    {
        readonly Dictionary<Type, Type> singles = new Dictionary<Type, Type>();
        readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        readonly ContextNotifier notifier;

        /// <summary>Objects it builds or injects that wait for the framework notices join the notifier.</summary>
        public Container(ContextNotifier notifier)
        {
            this.notifier = notifier;
            instances[typeof(IContainer)] = this;
        }

        public IBinder<TContract> Bind<TContract>() { return new Binder<TContract>(this); }

        public TContract Build<TContract>() { return (TContract)Build(typeof(TContract)); }

        public void Inject<T>(T instance) { Fill(instance); }

        object Build(Type contract)
        {
            object instance;
            if (instances.TryGetValue(contract, out instance)) return instance;
            Type implementation;
            if (!singles.TryGetValue(contract, out implementation))
                throw new InvalidOperationException("Svelto.IoC: nothing is bound to " + contract.FullName);
            if (!instances.TryGetValue(implementation, out instance))
            {
                instance = Activator.CreateInstance(implementation, true);
                instances[implementation] = instance;
                instances[contract] = instance;
                Fill(instance);
            }
            instances[contract] = instance;
            return instance;
        }

        void Fill(object instance)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = instance.GetType(); t != null; t = t.BaseType)
            {
                foreach (PropertyInfo p in t.GetProperties(flags | BindingFlags.DeclaredOnly))
                    if (p.IsDefined(typeof(InjectAttribute), true))
                        p.SetValue(instance, Build(p.PropertyType));
                foreach (FieldInfo f in t.GetFields(flags | BindingFlags.DeclaredOnly))
                    if (f.IsDefined(typeof(InjectAttribute), true))
                        f.SetValue(instance, Build(f.FieldType));
            }
            if (instance is IInjectionListener listener) listener.OnDependenciesInjected();
            if (instance is IWaitForFrameworkInitialization init) notifier.AddFrameworkInitializationListener(init);
            if (instance is IWaitForFrameworkDestruction destruction) notifier.AddFrameworkDestructionListener(destruction);
        }

        sealed class Binder<TContract> : IBinder<TContract>
        {
            readonly Container container;

            public Binder(Container container) { this.container = container; }

            public void AsSingle<T>() where T : TContract { container.singles[typeof(TContract)] = typeof(T); }

            public void AsInstance<T>(T instance) where T : TContract
            {
                container.instances[typeof(TContract)] = instance;
                container.instances[typeof(T)] = instance;
            }
        }
    }
}
