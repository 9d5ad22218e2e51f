// Stand-in for Ninject, Ninject.Web.Common and Ninject's MVC integration (not served by any
// registry here): a kernel of type bindings that builds classes through their constructors, and
// the bootstrapper that makes MVC create controllers through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        Binding<T> Bind<T>();
        object TryGet(Type type);
    }

    public class Binding<T>
    {
        private readonly Dictionary<Type, Func<object>> bindings;
        private readonly IKernel kernel;

        internal Binding(Dictionary<Type, Func<object>> bindings, IKernel kernel)
        {
            this.bindings = bindings;
            this.kernel = kernel;
        }

        public void To<U>() where U : T
        {
            bindings[typeof(T)] = () => kernel.TryGet(typeof(U));
        }

        public void ToMethod(Func<IKernel, T> method)
        {
            bindings[typeof(T)] = () => method(kernel);
        }
    }

    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, Func<object>> bindings = new Dictionary<Type, Func<object>>();

        public Binding<T> Bind<T>()
        {
            return new Binding<T>(bindings, this);
        }

        public object TryGet(Type type)
        {
            Func<object> binding;
            if (bindings.TryGetValue(type, out binding))
            {
                return binding();
            }
            if (type.IsAbstract || type.IsInterface || type.IsGenericTypeDefinition || type.IsValueType || type == typeof(string))
            {
                return null;
            }
            // Only the constructor with the most parameters is tried, and any argument that
            // resolves to null makes the whole result null; Ninject instead scores constructors by
            // the parameters it can resolve and uses the best one.
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
            {
                return null;
            }
            var arguments = constructor.GetParameters().Select(p => TryGet(p.ParameterType)).ToArray();
            return arguments.Contains(null) ? null : constructor.Invoke(arguments);
        }

        public void Dispose()
        {
            bindings.Clear();
        }
    }
}

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernel;

        public IKernel Kernel
        {
            get { return kernel; }
        }

        public void Initialize(Func<IKernel> createKernel)
        {
            kernel = createKernel();
            DependencyResolver.SetResolver(type => kernel.TryGet(type), type => new[] { kernel.TryGet(type) }.Where(o => o != null));
        }

        public void ShutDown()
        {
            kernel.Dispose();
        }
    }

    /// <summary>Starts every module bound to IHttpModule in the kernel with the application.</summary>
    public class NinjectHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            // Only the single IHttpModule that TryGet yields is started, since each type holds one
            // binding here; Ninject's module starts all modules bound to IHttpModule.
            var module = new Bootstrapper().Kernel.TryGet(typeof(IHttpModule)) as IHttpModule;
            if (module != null)
            {
                module.Init(context);
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Ends each request's objects with the request; this kernel keeps none.</summary>
    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
        }

        public void Dispose()
        {
        }
    }

    public class HttpApplicationInitializationHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
        }

        public void Dispose()
        {
        }
    }
}
