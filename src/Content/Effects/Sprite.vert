// Sprite and TriangleStrip: position through World, View and Projection (registers 0-11 of
// vs_uniforms, one matrix column each); vertex colour and texture coordinate passed on.
uniform vec4 vs_uniforms[12];
uniform vec4 posFixup;
attribute vec4 vs_v0;
attribute vec4 vs_v1;
attribute vec4 vs_v2;
varying vec4 vColor;
varying vec2 vTexCoord;

vec4 mul(vec4 v, int m)
{
	return vec4(dot(v, vs_uniforms[m]), dot(v, vs_uniforms[m + 1]), dot(v, vs_uniforms[m + 2]), dot(v, vs_uniforms[m + 3]));
}

void main()
{
	gl_Position = mul(mul(mul(vs_v0, 0), 4), 8);
	vColor = vs_v1;
	vTexCoord = vs_v2.xy;
	gl_Position.y = gl_Position.y * posFixup.y;
	gl_Position.xy += posFixup.zw * gl_Position.ww;
}
