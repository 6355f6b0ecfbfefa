/*
 * Adds a typed Init(TParameter) overload to ViewModelBase.
 */
using VelbeNo.Client.Services.Navigation;

namespace VelbeNo.Client.ViewModels
{
    public class ViewModelBase<TParameter> : ViewModelBase
    {
        protected ViewModelBase(INavigationService navService) 
            : base(navService)
        {
        }

        public override void Init()
        {
            // Forwards default(TParameter), e.g. null for a class or 0 for int, so overriding the
            // typed Init covers both calls.
            Init(default(TParameter));
        }

        public virtual void Init(TParameter parameter)
        {
        }
    }
}
