using UnityEngine;
namespace Interpolator
{
	/// <summary>
	/// 보간기를 만들어준다.
	/// </summary>
	public class InterpolatorCreator
	{
		/// <summary>
		/// 가속 보간기의 문자열 표현
		/// </summary>
		public static readonly string Name_AccelerateInterpolator = "가속";
		/// <summary>
		/// 감속 보간기의 문자열 표현
		/// </summary>
		public static readonly string Name_DecelerateInterpolator = "감속";
		/// <summary>
		/// 가감속 보간기의 문자열 표현
		/// </summary>
		public static readonly string Name_AccelerateDecelerateInterpolator = "가감속";
		/// <summary>
		/// 전압 보간기의 문자열 표현
		/// </summary>
		public static readonly string Name_AnticipateInterpolator = "활시위";
		/// <summary>
		/// 과도 보간기의 문자열 표현
		/// </summary>
		public static readonly string Name_OvershootInterpolator = "수면";
		/// <summary>
		/// 전압 과도 보간기의 문자열 표현
		/// </summary>
		public static readonly string Name_AnticipateOvershootInterpolator = "활수면";
		/// <summary>
		/// 튀김 보간기의 문자열 표현
		/// </summary>
		public static readonly string Name_BounceInterpolator = "튕김";

		/// <summary>
		/// 보간기를 만든다. 실패시 null이 반환된다.
		/// </summary>
		/// <param name="name">보간기 이름.</param>
		/// <param name="values">보간기에 필요한 가변인자.</param>
		/// <returns>만들어진 보간기.</returns>
		public static TimeInterpolator Create (string name, params float[] values ){
			// Each branch below compares by string value, so an unknown or null name falls through
			// every branch and reaches the final null return.
			int valuesLen = values.Length;
			if(name == InterpolatorCreator.Name_AccelerateInterpolator){
				// Only the first value is used; extra values beyond it are ignored for this curve.
				if(valuesLen == 0)
					return new AccelerateInterpolator();
				else if(valuesLen > 0)
					return new AccelerateInterpolator(values[0]);
			}else{
				if(name == InterpolatorCreator.Name_DecelerateInterpolator){
					if(valuesLen == 0)
						return new DecelerateInterpolator();
					else if(valuesLen > 0)
						return new DecelerateInterpolator(values[0]);
				}else if(name == InterpolatorCreator.Name_AccelerateDecelerateInterpolator){
					// This curve takes no parameters, so any values passed are ignored.
					return new AccelerateDecelerateInterpolator();
				}else if(name == InterpolatorCreator.Name_AnticipateInterpolator){
					if(valuesLen == 0)
						return new AnticipateInterpolator();
					else if(valuesLen > 0)
						return new AnticipateInterpolator(values[0]);
				}else if(name == InterpolatorCreator.Name_OvershootInterpolator){
					if(valuesLen == 0)
						return new OvershootInterpolator();
					else if(valuesLen > 0)
						return new OvershootInterpolator(values[0]);
				}else if(name == InterpolatorCreator.Name_AnticipateOvershootInterpolator){
					// With two values the tension is their product, e.g. 2 and 1.5 give 3; with
					// one value it is multiplied by the default 1.5.
					if(valuesLen == 0)
						return new AnticipateOvershootInterpolator();
					else if(valuesLen == 1)
						return new AnticipateOvershootInterpolator(values[0]);
					else if(valuesLen > 1)
						return new AnticipateOvershootInterpolator(values[0],values[1]);
				}else if(name == InterpolatorCreator.Name_BounceInterpolator){
					return new BounceInterpolator();
				}
			}
			// Reached for unknown names and also for a known name if no inner branch returns, so
			// callers must handle null.
			return null;
		}
	}
	/// <summary>
	/// 가속 보간기.
	/// </summary>
	public class AccelerateInterpolator : TimeInterpolator {
		/// <summary>
		/// 팩터.
		/// </summary>
		private readonly float mFactor;
		/// <summary>
		/// Cached so the general case needs no multiply per call; factor 1 gives an exponent of 2.
		/// </summary>
		private readonly float mDoubleFactor;

		/// <summary>
		/// 생성자.
		/// </summary>
		/// <param name="factor">보간기에 이용될 팩터.</param>
		public AccelerateInterpolator(float factor = 1f) {
			mFactor = factor;
			mDoubleFactor = 2 * mFactor;
		}

		public float getInterpolation(float input) {
			// Factor 1 takes the cheaper square instead of Pow; both agree, e.g. input 0.5 gives
			// 0.25.
			if (mFactor == 1.0f) {
                return input * input;
            } else {
                return (float)System.Math.Pow(input, mDoubleFactor);
            }
		}
	}
	/// <summary>
	/// 감속 보간기.
	/// </summary>
	public class DecelerateInterpolator : TimeInterpolator {
		/// <summary>
		/// 팩터.
		/// </summary>
		private readonly float mFactor;

		/// <summary>
		/// 생성자.
		/// </summary>
		/// <param name="factor">보간기에 이용될 팩터.</param>
		public DecelerateInterpolator(float factor = 1f) {
			mFactor = factor;
		}

		public float getInterpolation(float input) {
			float result;
			// Mirror of the accelerate curve: input 0.5 with factor 1 gives 1 - 0.25 = 0.75.
			if (mFactor == 1.0f) {
				result = 1.0f - (1.0f - input) * (1.0f - input);
			} else {
				result = (float)(1.0f - System.Math.Pow((1.0f - input), 2 * mFactor));
			}
			return result;
		}
	}
	/// <summary>
	/// 가감속 보간기.
	/// </summary>
	public class AccelerateDecelerateInterpolator : TimeInterpolator {
		/// <summary>
		/// 생성자.
		/// </summary>
		public AccelerateDecelerateInterpolator() {
		}
		
		public float getInterpolation(float input) {
			// Cosine ease from 0 to 1: input 0 gives cos(pi)/2 + 0.5 = 0, input 0.5 gives 0.5,
			// input 1 gives 1.
			return (float)(System.Math.Cos((input + 1) * System.Math.PI) / 2.0f) + 0.5f;
		}
	}
	/// <summary>
	/// 전압 보간기.
	/// </summary>
	public class AnticipateInterpolator : TimeInterpolator {
		/// <summary>
		/// 끈힘 계수.
		/// </summary>
		private readonly float mTension;
		
		/// <summary>
		/// 생성자.
		/// </summary>
		/// <param name="tension">끈힘 계수.</param>
		public AnticipateInterpolator(float tension = 2.0f) {
			mTension = tension;
		}
		
		/// <summary>
		/// With the default tension 2 the value dips below zero before rising, e.g. t 0.5 gives
		/// 0.25 * (1.5 - 2) = -0.125, and ends at 1 when t is 1.
		/// </summary>
		public float getInterpolation(float t) {
			// a(t) = t * t * ((tension + 1) * t - tension)
			return t * t * ((mTension + 1) * t - mTension);
		}
	}
	/// <summary>
	/// 과도 보간기.
	/// </summary>
	public class OvershootInterpolator : TimeInterpolator {
		/// <summary>
		/// 끈힘 계수.
		/// </summary>
		private readonly float mTension;
		
		/// <summary>
		/// 생성
		/// </summary>
		/// <param name="tension">끈힘 계수.</param>
		public OvershootInterpolator(float tension = 2.0f) {
			mTension = tension;
		}
		
		public float getInterpolation(float t) {
			// o(t) = (t - 1) * (t - 1) * ((tension + 1) * (t - 1) + tension) + 1
			t -= 1.0f;
			return t * t * ((mTension + 1) * t + mTension) + 1.0f;
		}
	}
	/// <summary>
	/// 전압 - 과도 보간기
	/// </summary>
	public class AnticipateOvershootInterpolator : TimeInterpolator {
		/// <summary>
		/// 끈힘 계수.
		/// </summary>
		private readonly float mTension;
		
		/// <summary>
		/// 생성자.
		/// </summary>
		/// <param name="tension">끈힘 계수.</param>
		public AnticipateOvershootInterpolator(float tension = 2.0f) {
			// The one-argument form scales tension by 1.5, so the default 2 becomes 3.
			mTension = tension * 1.5f;
		}

		public AnticipateOvershootInterpolator(float tension, float extraTension)
		{
			mTension = tension * extraTension;
		}
		
		/// <summary>
		/// 전압기의 식.
		/// t * t * ((tension + 1) * t - tension)
		/// </summary>
		private static float anticipate(float t, float s) {
			return t * t * ((s + 1) * t - s);
		}
		
		/// <summary>
		/// 과도기의 식.
		/// t * t * ((tension + 1) * t + tension)
		/// </summary>
		private static float overshoot(float t, float s) {
			return t * t * ((s + 1) * t + s);
		}
		
		public float getInterpolation(float t) {
			// The first half plays the anticipate curve squeezed into [0, 0.5] and the second half
			// the overshoot curve, so t 0.5 maps to 0.5 from both sides.
			if (t < 0.5f) {
				return 0.5f * anticipate(t * 2.0f, mTension);
			} else {
				// t * 2 - 2 runs from -1 to 0, so overshoot ends at 0 and the result ends at 0.5 *
				// 2 = 1.
				return 0.5f * (overshoot(t * 2.0f - 2.0f, mTension) + 2);
			}
		}
	}
	/// <summary>
	/// 튀김 보간기.
	/// </summary>
	public class BounceInterpolator : TimeInterpolator {
		/// <summary>
		/// 생성자.
		/// </summary>
		public BounceInterpolator() {
		}
		
		private static float bounce(float t) {
			return t * t * 8.0f;
		}
		
		public float getInterpolation(float t) {
			// _b(t) = t * t * 8
			// bs(t) = _b(t) for t < 0.3535
			// bs(t) = _b(t - 0.54719) + 0.7 for t < 0.7408
			// bs(t) = _b(t - 0.8526) + 0.9 for t < 0.9644
			// bs(t) = _b(t - 1.0435) + 0.95 for t <= 1.0
			// b(t) = bs(t * 1.1226)
			t *= 1.1226f;
			// Each segment is a parabola of width set by the breakpoints; scaling by 1.1226 first
			// makes t 1 land near 1.1226, inside the last segment, e.g. (1.1226 - 1.0435)^2 * 8 +
			// 0.95 is about 1.0.
			if (t < 0.3535f) {
				return bounce(t);
			} else if (t < 0.7408f) {
				return bounce(t - 0.54719f) + 0.7f;
			} else if (t < 0.9644f) {
				return bounce(t - 0.8526f) + 0.9f;
			} else {
				return bounce(t - 1.0435f) + 0.95f;
			}
		}
	}
}
