// Stands in for DevExpress XtraRichEdit on plain Windows Forms: the rich edit control is a RichTextBox;
// its Document reads and moves the selection and the caret, and sets the default font and colours; a
// syntax highlight service put in with ReplaceService is run after each change of the text.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Services;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class DocumentPosition
    {
        private readonly int m_position;

        internal DocumentPosition(int position)
        {
            m_position = position;
        }

        public int ToInt() => m_position;
    }

    public class DocumentRange
    {
        internal DocumentRange(int start, int length)
        {
            Start = new DocumentPosition(start);
            Length = length;
        }

        public DocumentPosition Start { get; }
        public int Length { get; }
    }

    public class CharacterProperties
    {
        private readonly RichTextBox m_box;

        internal CharacterProperties(RichTextBox box)
        {
            m_box = box;
        }

        public string FontName
        {
            get => m_box.Font.FontFamily.Name;
            set => m_box.Font = new Font(value, m_box.Font.Size, m_box.Font.Style);
        }

        public float? FontSize
        {
            get => m_box.Font.Size;
            set
            {
                if (value.HasValue)
                    m_box.Font = new Font(m_box.Font.FontFamily, value.Value, m_box.Font.Style);
            }
        }

        public Color? ForeColor
        {
            get => m_box.ForeColor;
            set
            {
                if (value.HasValue)
                    m_box.ForeColor = value.Value;
            }
        }

        public Color? BackColor
        {
            get => m_box.BackColor;
            set
            {
                if (value.HasValue)
                    m_box.BackColor = value.Value;
            }
        }
    }

    public class ParagraphProperties
    {
        public Color? BackColor { get; set; }
    }

    /// <summary>The text of a rich edit control, with its selection, caret and default formatting.</summary>
    public class Document
    {
        private readonly RichTextBox m_box;

        internal Document(RichTextBox box)
        {
            m_box = box;
            DefaultCharacterProperties = new CharacterProperties(box);
        }

        public CharacterProperties DefaultCharacterProperties { get; }
        public ParagraphProperties DefaultParagraphProperties { get; } = new ParagraphProperties();
        public Document SubDocument => this;
        public int Length => m_box.TextLength;
        public string Text => m_box.Text;
        /// <summary>
        /// Selection is read-only here, while the real Document lets Selection be set to a range.
        /// </summary>
        public DocumentRange Selection => new DocumentRange(m_box.SelectionStart, m_box.SelectionLength);

        public DocumentPosition CaretPosition
        {
            get => new DocumentPosition(m_box.SelectionStart);
            set
            {
                m_box.SelectionStart = value.ToInt();
                m_box.SelectionLength = 0;
            }
        }

        public DocumentPosition CreatePosition(int position) => new DocumentPosition(Math.Max(0, Math.Min(position, m_box.TextLength)));

        /// <summary>Colours a part of the text (as a syntax highlighter does).</summary>
        public void SetColor(int start, int length, Color color)
        {
            int selectionStart = m_box.SelectionStart, selectionLength = m_box.SelectionLength;
            m_box.Select(start, length);
            m_box.SelectionColor = color;
            m_box.Select(selectionStart, selectionLength);
        }
    }
}

namespace DevExpress.XtraRichEdit.Services
{
    public interface ISyntaxHighlightService
    {
        void ForceExecute();
        void Execute();
    }
}

namespace DevExpress.XtraRichEdit
{
    public class RichEditView
    {
        /// <summary>
        /// The colour is only stored and nothing paints with it, unlike the real view, where it
        /// sets the background.
        /// </summary>
        public Color BackColor { get; set; }
    }

    public class RichEditControl : RichTextBox
    {
        private readonly Dictionary<Type, object> m_services = new Dictionary<Type, object>();
        private bool m_highlighting;

        public RichEditControl()
        {
            Document = new Document(this);
        }

        public Document Document { get; }
        public RichEditView ActiveView { get; } = new RichEditView();

        public void ReplaceService<T>(T service) where T : class
        {
            m_services[typeof(T)] = service;
            (service as ISyntaxHighlightService)?.ForceExecute();
        }

        /// <summary>
        /// A service type never given to ReplaceService gives null here, whereas the real control
        /// already has its built-in services registered.
        /// </summary>
        public T GetService<T>() where T : class => m_services.TryGetValue(typeof(T), out var service) ? (T)service : null;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (m_highlighting)
                return;
            m_highlighting = true;
            try
            {
                GetService<ISyntaxHighlightService>()?.Execute();
            }
            finally
            {
                m_highlighting = false;
            }
        }
    }
}
