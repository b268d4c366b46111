/*
 * Extension methods on HtmlHelper that render MVC markup: image links and buttons that go to
 * controller actions, and text-box and editor helpers whose output depends on data-annotation
 * attributes on the bound property. The link and button methods build a UrlHelper from the current
 * request context and assemble tags with TagBuilder. They wrap the result in MvcHtmlString so
 * Razor does not encode it a second time. MyTextBoxFor and MyEditorFor resolve the property
 * through ModelMetadata, then use reflection on its container type to read EditableAttribute,
 * StringLengthAttribute and DisplayFormatAttribute. No state is shared, and each call stands
 * alone.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Web.Mvc.Html;

namespace System.Web.Mvc.Html
{
    public static class HTMLHelpers
    {
        /// <summary>
        /// Renders an img wrapped in an anchor whose href is built from the action name plus route
        /// values. The controller is taken from the current request's route.
        /// </summary>
        public static MvcHtmlString ActionImage(
           this HtmlHelper html,
           string action,
           object routeValues,
           string imagePath,
           string alt)
        {
            var url = new UrlHelper(html.ViewContext.RequestContext);

            //create the image
            var img = new TagBuilder("img");
            // url.Content resolves app-relative paths such as "~/Content/x.png" to a path under
            // the application root.
            img.MergeAttribute("src", url.Content(imagePath));
            img.MergeAttribute("alt", alt); 
            string imgHtml = img.ToString(TagRenderMode.SelfClosing);

            //create the link
            var link = new TagBuilder("a");
            link.MergeAttribute("href", url.Action(action, routeValues));
            // InnerHtml is assigned without encoding, so the img markup is kept as markup rather
            // than shown as text.
            link.InnerHtml = imgHtml;   //include the <img> tag inside
            string anchorHtml = link.ToString(TagRenderMode.Normal);

            return MvcHtmlString.Create(anchorHtml);
        }

        /// <summary>
        /// Same output as the overload above, but the href targets the named controller and passes
        /// no extra route values.
        /// </summary>
        public static MvcHtmlString ActionImage(
           this HtmlHelper html,
           string action,
           string controllerName,
           string imagePath,
           string alt)
        {
            var url = new UrlHelper(html.ViewContext.RequestContext);

            //create the image
            var img = new TagBuilder("img");
            img.MergeAttribute("src", url.Content(imagePath));
            img.MergeAttribute("alt", alt);
            string imgHtml = img.ToString(TagRenderMode.SelfClosing);

            //create the link
            var link = new TagBuilder("a");
            link.MergeAttribute("href", url.Action(action, controllerName));
            link.InnerHtml = imgHtml;   //include the <img> tag inside
            string anchorHtml = link.ToString(TagRenderMode.Normal);

            return MvcHtmlString.Create(anchorHtml);
        }

        /// <summary>
        /// Renders a plain input button that navigates with an inline onclick script. Clicking it
        /// does a client-side redirect to the action's URL, not a form submit.
        /// </summary>
        public static MvcHtmlString ActionButton(
            this HtmlHelper html,
            string action,
            string controller,
            string text)
        {
            var url = new UrlHelper(html.ViewContext.RequestContext);
            var button = new TagBuilder("input");
            button.MergeAttribute("type", "button");
            button.MergeAttribute("value", text);
            button.MergeAttribute("onclick", string.Format("location.href='{0}'", url.Action(action, controller)));
            string buttonHtml = button.ToString(TagRenderMode.SelfClosing);
            return MvcHtmlString.Create(buttonHtml);
        }
        /// <summary>
        /// Same as the overload above, with routeValues added to the generated URL as route
        /// segments or query string.
        /// </summary>
        public static MvcHtmlString ActionButton(
            this HtmlHelper html,
            string action,
            string controller,
            string text,
            object routeValues)
        {
            var url = new UrlHelper(html.ViewContext.RequestContext);
            var button = new TagBuilder("input");
            button.MergeAttribute("type", "button");
            button.MergeAttribute("value", text);
            button.MergeAttribute("onclick", string.Format("location.href='{0}'", url.Action(action, controller, routeValues)));
            string buttonHtml = button.ToString(TagRenderMode.SelfClosing);
            return MvcHtmlString.Create(buttonHtml);
        }

        /// <summary>
        /// A property with no EditableAttribute, or with AllowEdit true, gets an ordinary text box.
        /// Editable(false) gives the same box with a readonly attribute, so its value is still
        /// posted.
        /// </summary>
        public static MvcHtmlString MyTextBoxFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression)
        {
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression<TModel, TValue>(expression, helper.ViewData);
            var propertyInfo = metadata.ContainerType.GetProperty(metadata.PropertyName);
            var attribute = propertyInfo.GetCustomAttributes(typeof(EditableAttribute), false).SingleOrDefault() as EditableAttribute;
            if (attribute==null || attribute.AllowEdit)
                return helper.TextBoxFor(expression);
            else
                return helper.TextBoxFor(expression, new { @readonly = "readonly" });

        }

        public static MvcHtmlString MyEditorFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression)
        {
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression<TModel, TValue>(expression, helper.ViewData);
            var propertyInfo = metadata.ContainerType.GetProperty(metadata.PropertyName);

            var attribute = propertyInfo.GetCustomAttributes(typeof(EditableAttribute), false).SingleOrDefault() as EditableAttribute;
            var stringLengthattribute = propertyInfo.GetCustomAttributes(typeof(StringLengthAttribute), false).SingleOrDefault() as StringLengthAttribute;
            // length stays 0 when StringLength is absent, so only a declared MaximumLength above
            // 100 gives a text area. For example, StringLength(200) gives a textarea and
            // StringLength(100) gives a single-line editor.
            int length = 0;
            if (stringLengthattribute != null)
                length = stringLengthattribute.MaximumLength;

            var dateAttribute = propertyInfo.GetCustomAttributes(typeof(DisplayFormatAttribute), false).SingleOrDefault() as DisplayFormatAttribute;
            if (attribute == null || attribute.AllowEdit)
            {
                // Type.GetTypeCode returns Object for nullable types, so DateTime? and bool? fall
                // to the default branch rather than the DateTime or Boolean cases.
                switch (Type.GetTypeCode(expression.ReturnType))
                {
                    case TypeCode.DateTime:
                        // Editable dates always use the editor template, whatever their
                        // StringLength.
                        return helper.EditorFor(expression);
                       
                    default:
                        if (length > 100)
                            return helper.TextAreaFor(expression);
                        return helper.EditorFor(expression);
                }
            }
            else
            {
                switch (Type.GetTypeCode(expression.ReturnType))
                {
                    case TypeCode.Boolean:
                        // CheckBoxFor accepts only an Expression<Func<TModel, bool>>. This case is
                        // reached only when the return type is bool, so the same body and
                        // parameters are rewrapped in that type.
                        var e = Expression.Lambda<Func<TModel, Boolean>>(expression.Body, expression.Parameters);
                        // A disabled checkbox is not posted with the form, unlike the readonly
                        // text inputs below, so a hidden input ahead of it posts the value; the
                        // model binder takes that first value over the checkbox's hidden false.
                        return MvcHtmlString.Create(helper.HiddenFor(e).ToString() + helper.CheckBoxFor(e, new { @disabled = "disabled" }).ToString());
                    case TypeCode.DateTime:
                        // A non-blank DataFormatString is used as the text box's format, so the
                        // read-only date appears as DisplayFormat specifies. Otherwise the value's
                        // default string form is shown.
                        if (dateAttribute != null && !String.IsNullOrWhiteSpace(dateAttribute.DataFormatString))
                            return helper.TextBoxFor(expression, dateAttribute.DataFormatString, new { @readonly = "readonly" });
                        return helper.TextBoxFor(expression, new { @readonly = "readonly" });
                    default:
                        // The read-only branch uses the same 100-character threshold as the
                        // editable one, rendering a readonly textarea or text box.
                        if (length > 100)
                            return helper.TextAreaFor(expression, new { @readonly = "readonly" });
                        return helper.TextBoxFor(expression, new { @readonly = "readonly" });
                }
            }
        }
           
     }
}
