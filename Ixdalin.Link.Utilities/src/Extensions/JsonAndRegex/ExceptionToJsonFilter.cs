/*
 * Turns exceptions thrown by MVC actions into JSON replies and logs the action's arguments with
 * them. OnActionExecuting serializes the arguments into HttpContext.Items before the action runs,
 * and OnException reads that entry back for the error log. A FluentValidation ValidationException
 * becomes a 400 reply listing its error messages. Any other exception is logged and becomes a 500
 * reply carrying the exception message.
 */
namespace Ixdalin.Link.Utilities.Extensions.JsonAndRegex
{
    using System.Linq;

    using FluentValidation;

    using Microsoft.AspNetCore.Http.Extensions;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Filters;
    using Microsoft.Extensions.Logging;

    using Ixdalin.Link.Utilities.Extensions.Result;

    /// <summary>
    /// Exception to Json Filter
    /// </summary>
    public class ExceptionToJsonFilter : IExceptionFilter, IActionFilter
    {
        private readonly IGenericJsonSerializer _genericJsonSerializer;
        private readonly ILogger _logger;
        /// <summary>
        /// Shared key between OnActionExecuting, which writes the entry, and OnException, which
        /// reads it, so both must use the same value.
        /// </summary>
        private const string ActionArgumentsKey = "ActionArgumentsAsJson";

        /// <summary>
        /// Exception to Json Filter Constructor
        /// </summary>
        /// <param name="genericJsonSerializer">Json Serializer</param>
        /// <param name="logger">Logger</param>
        public ExceptionToJsonFilter(IGenericJsonSerializer genericJsonSerializer, ILogger logger)
        {
            _genericJsonSerializer = genericJsonSerializer;
            _logger = logger;
        }

        /// <inheritdoc />
        public void OnActionExecuting(ActionExecutingContext context)
        {
            if (context.ActionArguments == null)
            {
                return;
            }

            // The snapshot is taken before the action body runs, so it is already stored if the
            // action then throws. When ActionArguments is null, no entry is written.
            context.HttpContext.Items[ActionArgumentsKey] = _genericJsonSerializer.Serialize(context.ActionArguments);
        }

        /// <inheritdoc />
        public void OnActionExecuted(ActionExecutedContext context)
        {
        }
        
        /// <inheritdoc />
        public void OnException(ExceptionContext context)
        {
            // Another filter has already produced a result for this exception, so that result is
            // left as it is.
            if (context.ExceptionHandled)
            {
                return;
            }
        
            if (context.Exception is ValidationException validationException)
            {
                FormatValidationResponse(context, validationException);
            }
            else
            {
                // The doubled braces in the interpolated string give literal placeholders, e.g.
                // {{RequestMethod}} becomes {RequestMethod}. The logger then fills those
                // placeholders by position from the three arguments that follow.
                string message = $"Unhandled exception thrown in {{RequestMethod}} for request " +
                                 "{RequestUri} - ActionArguments {ActionArguments}";
        
                // Other exceptions are logged and answered with a 500 reply.
                _logger.LogError(context.Exception, message, context.HttpContext.Request.Method,
                    context.HttpContext.Request.GetDisplayUrl(),
                    context.HttpContext?.Items[ActionArgumentsKey]);
                FormatErrorResponse(context);
            }

            // This is set on both branches, so the framework sends the result built here instead
            // of rethrowing the exception.
            context.ExceptionHandled = true;
        }

        /// <summary>
        /// The one shown call passes no message, so the reply's single error is the exception's own
        /// Message.
        /// </summary>
        private void FormatErrorResponse(ExceptionContext context, string errorMessage = null)
        {
            context.Result = new ContentResult()
            {
                Content = _genericJsonSerializer.Serialize(
                    new EmptyApiResponse
                    {
                        Errors = new[] { errorMessage ?? context.Exception.Message }
                    }),
                ContentType = "application/json",
                StatusCode = 500
            };
        }

        private void FormatValidationResponse(ExceptionContext context, ValidationException validationException)
        {
            // The wrapper keeps only failures of Severity.Error. For example, one Error and one
            // Warning failure give an Errors list with one message.
            var apiResourceValidationError = new ApiResourceValidationErrorWrapper(validationException);
            context.Result = new ContentResult()
            {
                Content = _genericJsonSerializer.Serialize(apiResourceValidationError),
                ContentType = "application/json",
                StatusCode = 400
            };
        }

        /// <summary>
        /// ApiResource Validation Error Wrapper
        /// </summary>
        public class ApiResourceValidationErrorWrapper : EmptyApiResponse
        {
            /// <summary>
            /// ApiResource Validation Error Wrapper Constructor
            /// </summary>
            /// <param name="validationException">Validation Exception</param>
            public ApiResourceValidationErrorWrapper(ValidationException validationException)
            {
                Errors = validationException.Errors.Where(e => e.Severity == Severity.Error).Select(e => e.ErrorMessage).ToList();
            }
        }
    }
}
