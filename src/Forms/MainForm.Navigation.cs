/*
 * Switches the main form between views: setting vType records the previous view on CallStack only
 * when the view changes, then applies the new one, and ReturnType maps the current view to a
 * shared category.
 */
using System.Windows.Forms;

using PEXShared.Forms;

namespace Travel.Forms
{
	public partial class MainForm : BaseForm
	{
		public MainForm.ViewTypes vType
		{
            set
			{
                
                if (ViewType != value)
                {
                    CallStack.Push(ViewType);
                }

                // This runs even when the value is unchanged.
                SetViewType(value);
				
            }
		}

        public override BaseForm.CommonViewType ReturnType
        {
            get
            {
                // Views other than PageOne and Extras keep this CommonPage default.
                CommonViewType oType = CommonViewType.CommonPage;

                switch (ViewType)
                {
                    case MainForm.ViewTypes.PageOne:
                        oType = CommonViewType.CommonPage;
                        break;

                    case MainForm.ViewTypes.Extras:
                        oType = CommonViewType.StackForm;
                        break;
                }

                return oType;
            }
        }
		
	}	
	}
