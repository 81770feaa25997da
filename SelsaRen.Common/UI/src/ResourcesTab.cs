/*
 * Builds a ribbon page with three groups of buttons. The two help buttons start their URL through
 * Process.Start, while Send logs, About and Activate only raise events for the host form to
 * handle. Nothing reaches the ribbon until GenerateResourcesTab runs, and each call adds one more
 * page.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using SelsaRen.Common.Logging;

namespace SelsaRen.Common.UI
{
    /// <summary>
    /// The ribbon page "Resources": the knowledge base and the product page (opened in the
    /// browser), Send logs, About and Activate (raised as events for the program to handle).
    /// </summary>
    public class ResourcesTab
    {
        private readonly RibbonControl m_ribbon;
        private readonly Form m_form;
        private readonly string m_knowledgeBaseUrl;
        private readonly string m_productPageUrl;

        public ResourcesTab(RibbonControl ribbon, Form form, string knowledgeBaseUrl, string productPageUrl, IUpdaterOptions updaterOptions)
        {
            m_ribbon = ribbon;
            m_form = form;
            m_knowledgeBaseUrl = knowledgeBaseUrl;
            m_productPageUrl = productPageUrl;
            UpdaterOptions = updaterOptions;
        }

        public event Action AboutClicked;

        public event Action ActivateClicked;

        public event Action SendLogsClicked;

        public RibbonPage ResourcePage { get; private set; }

        public IUpdaterOptions UpdaterOptions { get; }

        /// <summary>Adds the page to the ribbon (and selects it when <paramref name="select"/> is set).</summary>
        public void GenerateResourcesTab(bool select)
        {
            var help = new RibbonPageGroup("Help");
            help.ItemLinks.Add(Item("Knowledge base", Icons.Information, () => Open(m_knowledgeBaseUrl)));
            help.ItemLinks.Add(Item("Product page", Icons.Html, () => Open(m_productPageUrl)));
            var support = new RibbonPageGroup("Support");
            // The events are raised with ?. so a click with no subscriber does nothing.
            support.ItemLinks.Add(Item("Send logs", Icons.Email, () => SendLogsClicked?.Invoke()));
            var product = new RibbonPageGroup("Product");
            product.ItemLinks.Add(Item("About", Icons.INFORMATION, () => AboutClicked?.Invoke()));
            product.ItemLinks.Add(Item("Activate", Icons.Activate, () => ActivateClicked?.Invoke()));
            ResourcePage = new RibbonPage("Resources") { Name = "rpResources" };
            ResourcePage.Groups.AddRange(new[] { help, support, product });
            m_ribbon.Pages.Add(ResourcePage);
            // select only decides whether the page becomes the current one; the page is added
            // either way.
            if (select)
                m_ribbon.SelectedPage = ResourcePage;
        }

        private BarButtonItem Item(string caption, Icons icon, Action click)
        {
            // Each button is created on the ribbon's Manager and gets the 32-pixel, DPI-scaled
            // tile from Icons.Ribbon.
            var item = new BarButtonItem(m_ribbon.Manager, caption);
            item.ImageOptions.Image = icon.Ribbon();
            // The handler ignores sender and arguments and runs the action passed in, so each
            // button's behaviour comes wholly from the caller's lambda.
            item.ItemClick += (sender, e) => click();
            return item;
        }

        private void Open(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                // When the URL cannot be started, the exception is logged and the URL is shown in
                // a message box so the user can open it by hand.
                Forms.MetroMessage.Info(m_form, url);
            }
        }
    }
}
