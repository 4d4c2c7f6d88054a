/*
 * Speaks text through one shared static SpeechSynthesizer, choosing the first installed female
 * voice when one exists. PlaySystemSound disposes the shared synthesizer and replaces it on every
 * call, then starts asynchronous speech from SSML. StopSystemSound disposes it only while it is
 * speaking and leaves the field null for the next PlaySystemSound to recreate.
 * PlaySystemSoundCustum uses its own synthesizer and blocks until speaking ends.
 */
using System;
using System.Linq;
using System.Speech;
using System.Speech.Synthesis;
using BrileDor.Base;

namespace BrileDor.Utility
{
   public class cSoundManager
    {
        private  static SpeechSynthesizer objSynthesizer=new SpeechSynthesizer();

        public static void PlaySystemSound(string sSoundString)
        {
            try
            {
                if (objSynthesizer == null)
                {
                    objSynthesizer = new SpeechSynthesizer();
                }
                else
                {
                    objSynthesizer.Dispose();
                    objSynthesizer = new SpeechSynthesizer();
                }

                var installedVoices = objSynthesizer.GetInstalledVoices();
                // If no female voice is installed, the default voice is kept, and rate and volume
                // stay at their defaults.
                var femaleVoices = installedVoices.FirstOrDefault(x => x.VoiceInfo.Gender == VoiceGender.Female);
                if (femaleVoices != null)
                {
                    objSynthesizer.SelectVoice(femaleVoices.VoiceInfo.Name);
                    objSynthesizer.Rate = 0;
                    objSynthesizer.Volume = 100;
                }

                PromptBuilder pb = new PromptBuilder();
                pb.StartSentence();
                // The string is inserted as SSML markup, so it must be a well-formed fragment.
                // Malformed markup throws, is logged, and nothing is spoken.
                pb.AppendSsmlMarkup(sSoundString);
                pb.EndSentence();

                // Returns immediately; speech continues in the background on the shared instance.
                objSynthesizer.SpeakAsync(pb);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("PlaySystemSound", e);
            }

        }

        public static void StopSystemSound()
        {
            try
            {
                // An idle synthesizer is left alone, so the field is set to null only when speech
                // was in progress.
                if (objSynthesizer != null && objSynthesizer.State == SynthesizerState.Speaking)
                {
                    objSynthesizer.Dispose();
                    objSynthesizer = null;
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("StopSystemSound", e);
            }
        }

        public static void PlaySystemSoundCustum(PromptBuilder builder)
        {
            // Runs outside any try block, so synthesizer errors reach the caller. Rate is not set
            // here, and Speak blocks the calling thread.
            SpeechSynthesizer objSpeech = new SpeechSynthesizer();
            var femaleVoices = objSpeech.GetInstalledVoices().FirstOrDefault(x => x.VoiceInfo.Gender == VoiceGender.Female);
            if (femaleVoices != null)
            {
                objSpeech.SelectVoice(femaleVoices.VoiceInfo.Name);
                objSpeech.Volume = 100;
            }
            objSpeech.Speak(builder);

        }
    }
}
