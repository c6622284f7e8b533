using System;
using System.Collections.Generic;
using UnityEngine;

public interface syvelinIGui3dMeshChart
{
	void Clear();
	Color color { get; set; }
	EChartType eType { get; set; }
	GameObject gameObject { get; }
	List<syvelinGui3dMeshChartData> GetChartValueAtDelta(float delta);
	void SetAreaLine(Vector3[] positions, Color color);
	void SetBarProperties(int idBar, float width, float space, int steps);
	void SetBars(int nBars);
	void SetBarStepProperties(int idBar, int idStep, float height, Color color);
	void SetColumn(int barsCount, int[] barsSteps, float[] spacesBetweenBars, float[] widthBars, float[] barsStepsHeight, Color[] barsStepsColors);
	void SetLine(Vector3[] positions, Color[] colors);
	void SetMixedLine(Vector3[] positions, Color[] colors);
	void Update();
}
