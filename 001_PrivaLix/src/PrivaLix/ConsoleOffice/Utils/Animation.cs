using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrivaLix.ConsoleOffice.Utils
{
	/// <summary>
	/// This class is used for animating an image.
	/// </summary>
	internal class Animation
	{
        private PictureBox m_pictureBox;
        private readonly System.Windows.Forms.Timer m_timer;
        private Image m_defaultIcon;
        private bool m_allowAnimation;
        private readonly Image[] m_iconArray;
        private int m_numberFailures;
        private int m_numCycles;
		private int m_iconIndex;

        /// <summary>
        /// Keeps its own copy of the assigned image and disposes the previous copy first; a box
        /// showing the previous copy is given the new one.
        /// </summary>
        public Image DefaultIcon
		{
			set
			{
				bool shown = null != this.m_pictureBox && this.m_pictureBox.Image == this.m_defaultIcon;

				OutlookAddinUtils.Image.Dispose(this.m_defaultIcon);

				this.m_defaultIcon = new Bitmap(value);

				if (shown)
					this.m_pictureBox.Image = this.m_defaultIcon;
			}
		}

        /// <summary>
        /// Turning animation off also stops the timer and shows the default icon.
        /// </summary>
        public bool AllowAnimation
		{
			set
			{
				this.m_allowAnimation = value;

				if (!this.m_allowAnimation)
					this.Disable();
			}
		}

        /// <summary>
        /// Shows the default icon at once; setting DefaultIcon later updates the box only while it
        /// shows the default icon.
        /// </summary>
        public PictureBox PictureBox
		{
			set
			{
				this.m_pictureBox = value;

				this.m_pictureBox.Image = this.m_defaultIcon;
			}
		}

        public Animation()
		{
			this.m_timer = new System.Windows.Forms.Timer();
			this.m_timer.Tick += new System.EventHandler(this.ChangeImage);
			// Nine frames at 200 ms make one full cycle last 1.8 seconds.
			this.m_timer.Interval = 200; //milliseconds

			string[] animationStrings =
			{
				"Animation1",
				"Animation2",
				"Animation3",
				"Animation4",
				"Animation5",
				"Animation6",
				"Animation7",
				"Animation8",
				"Animation9",
			};

			this.m_iconArray = new Image[animationStrings.Length];

			for (int i = 0; i < animationStrings.Length; i++)
				this.m_iconArray[i] = (Image)PrivaLix.ConsoleOffice.Resources.Images.ResourceManager.GetObject(animationStrings[i]);
		}

        protected void ChangeImage (object p_sender, EventArgs p_eventArgs)
        {
            // Wraps back to frame 0 after the last frame.
            m_iconIndex = m_iconIndex < m_iconArray.Length - 1 ? m_iconIndex + 1 : 0;

            if (null != m_pictureBox)
                m_pictureBox.Image = this.m_iconArray[m_iconIndex];
        }

        public void Enable ()
		{
            if (m_allowAnimation)
            {
                // Calling this while already running leaves the frame position as it is.
                if (!m_timer.Enabled)
                {
                    m_numCycles = 0;
                    // Starting on the last index makes the first tick show frame 0.
                    m_iconIndex = m_iconArray.Length - 1;
                    m_timer.Enabled = true;
                }
                m_numberFailures = 0;
            }
            else
            {
                if (null != m_pictureBox)
                    m_pictureBox.Image = m_defaultIcon;
            }
        }

        public void Disable()
		{
			this.Stop ();

			if (null != this.m_pictureBox)
				this.m_pictureBox.Image = this.m_defaultIcon;
		}

        protected void Stop ()
		{
			this.m_timer.Enabled = false;
        }
    }
}
