using Microsoft.Extensions.DependencyInjection;

namespace Sellerix.DIExtensions
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers each concrete class in T's assembly that implements T, scoped, as itself.
        /// </summary>
        public static void RegisterAllByInterface<T>(this IServiceCollection services)
        {
            foreach (var type in typeof(T).Assembly.GetTypes()
                         .Where(t => t.IsClass && !t.IsAbstract && typeof(T).IsAssignableFrom(t)))
            {
                services.AddScoped(type);
            }
        }
    }
}
