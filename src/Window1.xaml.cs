/*
 * Computes depth-of-field settings and a stereo interaxial separation from values typed into a WPF
 * window, and writes the results back into its text boxes. Lengths are read in each field's chosen
 * unit, turned into millimetres by plusConversion for the arithmetic, and turned back by
 * conversion for display. calculateDoF derives the CoC, f-stop and focus setting. When the link
 * checkbox is on, those outputs are copied into the 3D inputs before calculate3D runs. The MAOFD
 * field, set on load and by the slider, feeds both the interaxial formula and the colour indicator
 * and message set by ChangeColourSquare.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace _DCalc
{
    public partial class Window1 : Window
    {
        /// <summary>
        /// Whole-number multiplier used in the interaxial formula and as the position on the colour
        /// scale. The information messages treat it as a percentage, with 35 and 100 as the limits.
        /// </summary>
        private int MAOFD;
        public double changeViewingDistance = 0;
        public Window1()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Sets the starting value used by calculate3D and the colour scale until the slider
            // moves.
            MAOFD = 70;
        }
       
        private void buttonDOF_Click(object sender, RoutedEventArgs e)
        {
            // Runs first so the readouts and DoF results are refreshed, and input errors reported,
            // before the link step reads them.
            calculateDoF(sender, e);
            if (checkBoxLinkTo3D.IsChecked.Equals(true))
            {
                double minDOF, maxDOF;
                // calculateDoF has already reported an empty or non-numeric distance.
                try
                {
                    // Both distances are brought to millimetres so they can be compared even when
                    // the two combo boxes use different units.
                    minDOF = plusConversion(double.Parse(textBoxNearDistanceReadOut.Text), comboBoxNearDistance.Text);
                    maxDOF = plusConversion(double.Parse(textBoxFarDistanceReadOut.Text), comboBoxFarDistance.Text);
                }
                catch (Exception) { return; }

                // Stereo needs the far distance to be at least twice the near one; for example,
                // near 2 m gives minDOF 4000 mm.
                minDOF = 2 * minDOF;

                if (maxDOF < minDOF)
                { 
                    MessageBox.Show("The Far distance must be set to at least double the\r\nnear distance for stereo calculations.  This will now\r\nbe set and recalculated.");

                   // Writes the doubled value back in the far field's own unit: 4000 mm with far
                   // set to "m" becomes 4. The next call then recomputes the f-stop and focus
                   // setting from it.
                   textBoxFarDistanceReadOut.Text = (conversion(minDOF, comboBoxFarDistance.Text)).ToString();
                                        
                    calculateDoF(sender, e);
                }

                // While linked, these 3D boxes are disabled by the checkbox handler, so these
                // copies are their only source.
                textBoxCoC.Text = (textBoxCoCInDOF.Text);
                textBoxFocalLength.Text = textBoxFocalLengthInDOF.Text;
                textBoxfNumber.Text = textBoxFStop.Text;
                
                calculate3D(sender, e);
            }
        }
        
        /// <summary>
        /// Every input is parsed in its own try, so each missing or non-numeric field gets its own
        /// message in one pass; errorFlag then blocks the whole calculation. Capture sizes and
        /// focal length are taken as millimetres with no unit conversion.
        /// </summary>
        private void calculateDoF(object sender, RoutedEventArgs e)
        {
           
            double Focus = 0.0;
            double FocalLengtIn = 0.0;
            double fStop = 0.0;
            double screenDiagonal = 0.0;
            double sensorDiagonal = 0.0;
            double desiredResolution = 0.0;
            double viewingDistance = 0.0;
            double captureWidth = 0.0;
            double captureHeight = 0.0;
            double capturePixelWidth = 0.0;
            double capturePixelHeight = 0.0;
            double screenHeight = 0.0;
            double screenWidth = 0.0;
            double minDistance = 0.0;
            double maxDistance = 0.0;
            double CoCDiameterRatio = 0.0;
            double focusSetting;
            string workString = comboBoxNearDistance.Text;

            bool errorFlag = false;

            // Labels the DoF results with the near distance's unit, which is also used for the
            // focus setting below.
            DOFUnit1.Text = workString;
          
            
            try { captureWidth = double.Parse(textBoxCaptureWidthmm.Text); }
            catch (Exception) { errorFlag = true; MessageBox.Show("No capture width in mm entered"); }
            try { captureHeight = double.Parse(textBoxCaptureHeightmm.Text); }
            catch (Exception) { errorFlag = true; MessageBox.Show("No capture height in mm entered"); }
            try { desiredResolution = double.Parse(textBoxDesiredResolution.Text); }
            catch (Exception) { errorFlag = true; MessageBox.Show("No Print Resolution Entered"); }
            try { capturePixelWidth = double.Parse(textBoxCapturePixelWidth.Text); }
            catch (Exception) { errorFlag = true; MessageBox.Show("No Capture Width in Pixels entered"); }
            try { capturePixelHeight = double.Parse(textBoxCapturePixelHeight.Text); }
            catch (Exception) { errorFlag = true; MessageBox.Show("No Capture Height in Pixels entered"); }
            try { desiredResolution = double.Parse(textBoxDesiredResolution.Text); }
            catch (Exception) { errorFlag = true; MessageBox.Show("Desired Resolution value not entered"); }
            try { FocalLengtIn = double.Parse(textBoxFocalLengthInDOF.Text); }
            catch (Exception) { errorFlag = true; MessageBox.Show("Focal Length value not entered"); }
            try
            { viewingDistance = double.Parse(textBoxViewerDistance.Text);
              // Viewer distance, screen sizes and both subject distances are converted to
              // millimetres here, so all later formulas work in mm.
              viewingDistance = plusConversion(viewingDistance, comboBoxViewerDistance.Text);
            }
            catch (Exception) { errorFlag = true; MessageBox.Show("Viewer Distance value not entered"); }
            try
            {
                screenWidth = double.Parse(textBoxScreenWidth.Text);
                screenWidth = plusConversion(screenWidth, comboBoxScreenWidth.Text);
            }
            catch (Exception) { errorFlag = true; MessageBox.Show("Screen Width value not entered"); }
            try
            {
                screenHeight = double.Parse(textBoxScreenHeight.Text);
                screenHeight = plusConversion(screenHeight, comboBoxScreenHeight.Text);
            }
            catch (Exception) { errorFlag = true; MessageBox.Show("Screen Height value not entered"); }
           
            try
            {
                minDistance = double.Parse(textBoxNearDistanceReadOut.Text);
                minDistance = plusConversion(minDistance, comboBoxNearDistance.Text);
            }
            catch (Exception) { errorFlag = true; MessageBox.Show("Near Distance value not entered"); }
            try
            {
                maxDistance = double.Parse(textBoxFarDistanceReadOut.Text);
                maxDistance = plusConversion(maxDistance, comboBoxFarDistance.Text);
            }
            catch (Exception) { errorFlag = true; MessageBox.Show("Far Distance value not entered"); }

            if (errorFlag == false)
            {
                // The diagonal is computed in mm from both sides, but is shown in the width box's
                // unit only.
                screenDiagonal = (Math.Sqrt((screenWidth * screenWidth) + (screenHeight * screenHeight)));
                textBlockScreenDiagonalUnit.Text = comboBoxScreenWidth.Text;
                double screenDiagonalConversion = conversion(screenDiagonal,comboBoxScreenWidth.Text);
                textBoxScreenDiagonal.Text = screenDiagonalConversion.ToString("N2");
                sensorDiagonal = (Math.Sqrt((captureWidth * captureWidth) + (captureHeight * captureHeight)));
                // Millimetres per pixel along the diagonal; 36×24 mm at 6000×4000 px gives
                // 43.27/7211.1 = 0.006 mm.
                double photositeLength = (sensorDiagonal / Math.Sqrt((capturePixelWidth * capturePixelWidth) + (capturePixelHeight * capturePixelHeight)));

                double magnification = screenDiagonal / sensorDiagonal;
                  // With viewing distance 1000 mm, resolution 4 and magnification 10: 1000/10 =
                  // 100, /4 = 25, /10 = 2.5, /25 = 0.1.
                  CoCDiameterRatio = (viewingDistance / 10.0 / desiredResolution / magnification / 25.0);
                textBoxCoCInDOF.Text = CoCDiameterRatio.ToString("N4");
                               
                // For near 2000 mm, far 4000 mm, focal length 50 and CoC 0.025: 2000/2000/4000/2 =
                // 0.000125, times 2500/0.025 = 100000, gives 12.5. This is computed and displayed
                // before the clamp below, so it uses the unclamped CoC.
                fStop = ((maxDistance - minDistance) / minDistance / maxDistance / 2.0 * ((FocalLengtIn*FocalLengtIn) / CoCDiameterRatio));
                textBoxFStop.Text = fStop.ToString("N2");
                // A CoC at or below one photosite cannot be resolved, so it is raised to the
                // photosite length. Only the values used after this point see the raised value.
                if (CoCDiameterRatio <= photositeLength)
                {
                    MessageBox.Show("Desired Resolution can not be achieved with this\r\nsensor for the specified combination of Viewing\r\nDistance and Screen Diagonal. CoC Diameter will\r\nbe set equal to the sensor's photosite diameter.");
                    CoCDiameterRatio = photositeLength;
                    textBoxCoCInDOF.Text = CoCDiameterRatio.ToString("N4");
                }
                if (checkBoxLinkTo3D.IsChecked.Equals(true)) { textBoxCoC.Text = CoCDiameterRatio.ToString("N4"); }
                // Computed in mm from the possibly clamped CoC, then converted to the near
                // distance's unit.
                Focus = ((FocalLengtIn*FocalLengtIn) / (fStop * CoCDiameterRatio) + FocalLengtIn);	
                workString = comboBoxNearDistance.Text;
                Focus = conversion(Focus, workString);

                // Harmonic mean of near and far distances: 2·2000·4000/6000 = 2666.67 mm, shown as
                // 2.67 when the near unit is "m".
                focusSetting = conversion((2 *(minDistance * maxDistance)/(minDistance + maxDistance)), comboBoxNearDistance.Text);

                
                textBoxFocusSetting.Text = focusSetting.ToString("N2");
               
            }
        }

        /// <summary>
        /// Refreshes the DoF results and copies them only when linked; otherwise calculate3D uses
        /// whatever the user typed in the 3D boxes.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (checkBoxLinkTo3D.IsChecked.Equals(true))
            {
                calculateDoF(sender, e);
                textBoxCoC.Text = (textBoxCoCInDOF.Text);
                textBoxFocalLength.Text = textBoxFocalLengthInDOF.Text;
                textBoxfNumber.Text = textBoxFStop.Text;
            }
            
            calculate3D(sender, e);
        }
        
        /// <summary>
        /// Parse failures here are silent and leave the value at 0.
        /// </summary>
        private void calculate3D(object sender, RoutedEventArgs e)
        {
            double focalLength = 0.0;
            double CoC = 0.0;
            double fNumber = 0.0;
            double Interaxial = 0.0;
            
            // Shows the current multiplier next to the result it was used for.
            textBoxMAOFD.Text = MAOFD.ToString("N0");

          
            try { focalLength = double.Parse(textBoxFocalLength.Text); }
            catch (Exception) { }
            try { CoC = double.Parse(textBoxCoC.Text); }
            catch (Exception) { }
            try { fNumber = double.Parse(textBoxfNumber.Text); }
            catch (Exception) { }
            // Rewrites the f-number in two-decimal form, which turns an unparsable entry into
            // 0.00.
            textBoxfNumber.Text = fNumber.ToString("N2");

            // MAOFD 70, focal length 50, f-number 8, CoC 0.03: 70·2500/8/6000/0.03 ≈ 121.5. A zero
            // f-number or CoC gives Infinity or NaN rather than an exception, since this is double
            // division.
            Interaxial = MAOFD * (focalLength * focalLength) / fNumber / 6000.0 / CoC;
            textBoxInteraxialSeperation.Text = Interaxial.ToString("N1");

            // For CoC 0.03 the threshold is 0.06/0.00135383 ≈ 44.32. It is compared with the DoF
            // tab's f-stop box, not the 3D f-number box.
            double diffractionLimit = 2.0 * CoC / 0.00135383;
            // If the f-stop box does not parse, the check is skipped without a message.
            try
            {
                if (diffractionLimit <= double.Parse(textBoxFStop.Text))
                {
                    if (checkBoxLinkTo3D.IsChecked.Equals(true))
                    {
                        MessageBox.Show("The calculated f/Stop (necessary to provide sufficient DoF for\r\nthe specified Focal Length and Near and Far Distances) will cause\r\ndiffraction to visibly inhibit your Desired Resolution across\r\nthe entire image.\r\n\r\nIt is recommended that you reduce your DoF requirement so that a\r\nwider aperture will provide sufficient DoF. This can by achieved\r\nby moving the camera away from the nearest subject without\r\nchanging the focal length, by reducing your focal length without\r\nmoving the camera, by reducing your Desired Resolution, or any\r\ncombination of the above - then recalculating the DoF");
                    }
                }
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Turns millimetres into the named unit by dividing; 2500 with "m" gives 2.5. Any unlisted
        /// unit string, including empty, counts as mm.
        /// </summary>
        private double conversion (double inNumber, string inValue)
        {
            double unitConversion = 1.0;
            double outNumber = 0;
            switch (inValue) { 
                case "mm":  unitConversion = 1.0;break;
                case "cm":  unitConversion = 10.0; break;
                case "m": unitConversion = 1000.0; break;
                case "inches": unitConversion = 25.4; break;
                case "feet": unitConversion = 304.8; break;
                default: unitConversion = 1.0; break;
            
            }
            outNumber = inNumber / unitConversion;
                return outNumber;
        }
        /// <summary>
        /// Inverse of conversion: multiplies into millimetres, so 2.5 with "m" gives 2500. The same
        /// factors and mm default apply.
        /// </summary>
        private double plusConversion(double inNumber, string inValue)
        {
            double unitConversion = 1.0;
            double outNumber = 0;
            switch (inValue)
            {
                case "mm": unitConversion = 1.0; break;
                case "cm": unitConversion = 10.0; break;
                case "m": unitConversion = 1000.0; break;
                case "inches": unitConversion = 25.4; break;
                case "feet": unitConversion = 304.8; break;
                default: unitConversion = 1.0; break;
                    
            }

            outNumber = inNumber * unitConversion;
            return outNumber;
        }

        /// <summary>
        /// Locks the 3D inputs so they can only be filled from the DoF results.
        /// </summary>
        private void checkBoxLinkTo3D_Checked(object sender, RoutedEventArgs e)
        {
            textBoxFocalLength.IsEnabled = false;
            textBoxCoC.IsEnabled = false;
            textBoxfNumber.IsEnabled = false;
        }

        /// <summary>
        /// Unlocking clears the copied values, so the user has to enter fresh ones.
        /// </summary>
        private void checkBoxLinkTo3d_Unchecked(object sender, RoutedEventArgs e)
        {
            textBoxFocalLength.IsEnabled = true;
            textBoxCoC.IsEnabled = true;
            textBoxfNumber.IsEnabled = true;
            textBoxCoC.Text = "";
            textBoxFocalLength.Text = "";
            textBoxfNumber.Text = "";
        }

        

        private void comboBoxCameraType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

       
        private void comboBoxSubjectDistance_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        
        /// <summary>
        /// Recomputes only the screen diagonal, without touching the DoF or 3D results.
        /// </summary>
        private void button1_Click_1(object sender, RoutedEventArgs e)
        {
        screenDiagonal(sender, e);
        }

        /// <summary>
        /// Same diagonal steps as in calculateDoF: both sides go to mm, and the result is shown in
        /// the width's unit. For 16 by 9 inches: 406.4 and 228.6 mm give 466.27 mm, shown as 18.36.
        /// </summary>
        private void screenDiagonal(object sender, RoutedEventArgs e)
        {
            double screenHeight = 0.0;
            double screenWidth = 0.0;
            bool errorFlag = false;
            double screenDiagonalIndec = 0.0;  

            try { screenWidth = double.Parse(textBoxScreenWidth.Text); 
                screenWidth = plusConversion(screenWidth, comboBoxScreenWidth.Text);
            }
            catch (Exception) { errorFlag = true; MessageBox.Show("Screen Width value not entered"); }
            try
            {
                screenHeight = double.Parse(textBoxScreenHeight.Text);
                screenHeight = plusConversion(screenHeight, comboBoxScreenHeight.Text);
            }
            catch (Exception) { errorFlag = true; MessageBox.Show("Screen Height value not entered"); }


            if (errorFlag==false)
            {
                screenDiagonalIndec = (Math.Sqrt((screenWidth * screenWidth) + (screenHeight * screenHeight)));
                textBlockScreenDiagonalUnit.Text = comboBoxScreenWidth.Text;
                double screenDiagonalConversion = conversion(screenDiagonalIndec,comboBoxScreenWidth.Text);
                textBoxScreenDiagonal.Text = screenDiagonalConversion.ToString("N2");
            }
           
        }

        public void ThrottleSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
                   
                // Convert.ToInt16 rounds to the nearest whole number, with ties going to the even
                // one. Writing the result back snaps the slider to it; the re-raised event sets
                // the same value again, so the cycle stops there.
                MAOFD = Convert.ToInt16(e.NewValue);
                ThrottleSlider.Value = Convert.ToDouble(MAOFD);
               // The null check skips the colour update while the named controls are still
               // unassigned, as when the slider raises this event during InitializeComponent.
               if (textBoxMAOFD != null) 
                {
                    ChangeColourSquare();
                }
        }

        /// <summary>
        /// Maps MAOFD to a colour in bands. Later if-blocks override earlier ones, so the order
        /// matters. Between 71 and 99 red rises from green toward yellow: 80 gives (85, 255, 0).
        /// </summary>
        public void ChangeColourSquare()
        {

            int red = Convert.ToInt32((MAOFD - 70) * 8.5);
            int green = 255;
            int blue = 0;

            // From 100 up, green falls 8.4 per step; 110 gives (255, 171, 0).
            if (MAOFD >= 100)
            { red = 255; green = 255 - Convert.ToInt32((MAOFD-100) * 8.4); }

            // Between 36 and 70, green replaces blue: 50 gives (0, 110, 145). At 70 the raw values
            // 256 and -1 are fixed by the clamps below.
            if (MAOFD <= 70)
            { red = 0; green = Convert.ToInt32((MAOFD - 35) * 7.3); blue = 255 - Convert.ToInt32((MAOFD - 35) * 7.3); }

            // At or below 35 this band takes over: 0 gives (138, 43, 226) and 35 clamps to (0, 0,
            // 255).
            if (MAOFD <= 35)
            { red =138 - (MAOFD * 4); green = 43 - Convert.ToInt32((MAOFD*1.22)); blue =  (Convert.ToInt32((MAOFD *0.82)) + 226); }

            // At 125 the band above already gives green 45, so the two bands meet there; 150 gives
            // green 30.
            if (MAOFD>125)
            {green = 45- Convert.ToInt32((MAOFD - 125)*0.6); }

            
            
            // Clamping keeps every channel within 0–255, so Convert.ToByte cannot overflow.
            if (red >= 255) { red = 255; }
            if (red <= 0) { red = 0; }
            if (green >= 255) { green = 255; }
            if (green <= 0) { green =0; }
            if (blue <= 0) { blue = 0; }
            if (blue >= 255) { blue = 255; }

            
            SolidColorBrush paint = new SolidColorBrush(
            Color.FromRgb(Convert.ToByte(red), Convert.ToByte(green), Convert.ToByte(blue)));
                        colourIndicator.Fill = paint;

            // The message thresholds match the colour bands at 100 and 35; between them the box is
            // cleared.
            if (MAOFD >= 100) { TextBoxInformation.Text = "Warning:  Values in excess of 100% will require nearest subjects to be placed in front of the screen to avoid divergence of the eyes while fusing background subjects. Beware window violations"; }
            else if (MAOFD <= 35) { TextBoxInformation.Text = "Values less than 35% will make the scene appear flat."; }
            else { TextBoxInformation.Text = ""; }
        }

       

     

        /// <summary>
        /// Opens a reference document with the system's default handler for its address.
        /// </summary>
        private void TextBlock_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://reference.example/papers/base-formulas.pdf");
        }

        private void TextBlock_MouseUp_1(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://reference.example/papers/base-formulas-technical.pdf");
        }
    }
}
