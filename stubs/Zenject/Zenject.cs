// Stand-in for Zenject: bindings, constructor and [Inject] method injection, installers, and a
// scene context that runs its installers, builds the non-lazy instances and injects every
// MonoBehaviour of the scene in its Awake, which runs before any other Awake of the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    public class InjectAttribute : Attribute { }

    public class ConcreteBinder
    {
        internal object Instance;
        internal bool IsSingle;
        internal bool IsNonLazy;

        public ConcreteBinder FromInstance(object instance)
        {
            Instance = instance;
            return this;
        }

        public ConcreteBinder AsSingle()
        {
            IsSingle = true;
            return this;
        }

        public void NonLazy() => IsNonLazy = true;
    }

    public class DiContainer
    {
        private readonly Dictionary<Type, ConcreteBinder> _bindings = new Dictionary<Type, ConcreteBinder>();

        /// <summary>
        /// Binding a type again replaces its earlier binding, unlike Zenject, where repeated
        /// bindings add up and resolving a single instance then fails.
        /// </summary>
        public ConcreteBinder Bind<T>() => _bindings[typeof(T)] = new ConcreteBinder();

        public object Resolve(Type type)
        {
            if (!_bindings.TryGetValue(type, out var binding)) throw new InvalidOperationException($"Unable to resolve {type.Name}");
            if (binding.Instance != null) return binding.Instance;
            var constructor = type.GetConstructors().OrderByDescending(candidate => candidate.IsDefined(typeof(InjectAttribute))).First();
            var instance = constructor.Invoke(Arguments(constructor));
            if (binding.IsSingle) binding.Instance = instance;
            return instance;
        }

        public void Inject(object target)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only [Inject] methods are called here. [Inject] fields and properties are
                    // left alone, unlike Zenject, which injects those too.
                    if (method.IsDefined(typeof(InjectAttribute))) method.Invoke(target, Arguments(method));
                }
            }
        }

        internal void ResolveNonLazy()
        {
            foreach (var binding in _bindings.Where(binding => binding.Value.IsNonLazy).ToList()) Resolve(binding.Key);
        }

        private object[] Arguments(MethodBase method) => method.GetParameters().Select(parameter => Resolve(parameter.ParameterType)).ToArray();
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        protected DiContainer Container { get; private set; }

        public abstract void InstallBindings();

        internal void Install(DiContainer container)
        {
            Container = container;
            InstallBindings();
        }
    }

    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        private void Awake()
        {
            var container = new DiContainer();
            foreach (var installer in Installers) installer.Install(container);
            container.ResolveNonLazy();
            foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                foreach (var behaviour in root.GetComponentsInChildren<MonoBehaviour>(true)) container.Inject(behaviour);
            }
        }
    }
}
