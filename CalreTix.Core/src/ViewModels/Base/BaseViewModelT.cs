/*
 * Generic bases for view models that take a typed navigation parameter, return a result through a
 * completion source, or both. ApplyQueryAttributes extracts the parameter from the navigation
 * query and hands it to Prepare. ReturnEventArgs carries an untyped return value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.ViewModels.Base
{
    public abstract class BaseViewModel<TParameter> : BaseViewModel, IViewModel<TParameter>
    {
        private readonly IColors _colors;

        protected BaseViewModel(IColors colors, IServiceProvider serviceProvider)
            : base(colors, serviceProvider)
        {
            _colors = colors;
        }

        /// <summary>
        /// Called from ApplyQueryAttributes after the base class has processed the same query.
        /// </summary>
        public abstract void Prepare(TParameter parameter);

        public override void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            base.ApplyQueryAttributes(query);
            // The key is the short type name of TParameter; for example, a bool parameter is read
            // from "Boolean". A missing key leaves the parameter null, so a reference-type
            // TParameter reaches Prepare as null.
            query.TryGetValue(typeof(TParameter).Name, out object parameter);
            var typedParameter = (TParameter)parameter;

            Prepare(typedParameter);
        }
    }

    public abstract class BaseViewModel<TParameter, TResult> : BaseViewModel, IViewModel<TParameter, TResult>
    {
        private readonly IColors _colors;

        protected BaseViewModel(IColors colors, IServiceProvider serviceProvider)
            : base(colors, serviceProvider)
        {
        }

        public abstract void Prepare(TParameter parameter);

        /// <summary>
        /// Only a settable property with no initial value here, so the code that opens the view
        /// model supplies it.
        /// </summary>
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        public override void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            base.ApplyQueryAttributes(query);

            // Same type-name lookup and cast as in the single-parameter base.
            query.TryGetValue(typeof(TParameter).Name, out object parameter);
            var typedParameter = (TParameter)parameter;

            Prepare(typedParameter);
        }
    }

    public abstract class BaseViewModelResult<TResult> : BaseViewModel, IViewModelResult<TResult>
    {
        private readonly IColors _colors;

        protected BaseViewModelResult(IColors colors, IServiceProvider serviceProvider) : base(colors,
            serviceProvider)
        {
            _colors = colors;
        }

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }

    public class ReturnEventArgs : EventArgs
    {
        public ReturnEventArgs()
        {
        }

        public object ReturnData { get; set; }
    }
}
